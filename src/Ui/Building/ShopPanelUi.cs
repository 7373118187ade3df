/*
 * Runs a building's shop screen with a buy tab and a sell tab. Initialize reads the shop's item
 * count and fixed item ids from the building's JSON data, fills any remaining slots with generated
 * items, and hides items whose unique id the player has already bought. The sell list shows the
 * player's inventory, with stackable items grouped into one counted panel. Buying and selling
 * change the player's credits, inventory and bought-item ids, save the game and call Refresh.
 * Selling pays a tenth of an item's cost, rounded down.
 */
using Melvania.Base.Controller;
using Melvania.Base.Helper;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui.Building
{
    /// <summary>
    /// Public fields on a [Serializable] class are what JsonUtility fills. ItemCount is the total
    /// number of shop slots, and Items holds the fixed ids placed first.
    /// </summary>
    [Serializable]
    public class ShopData
    {
        public int ItemCount;
        public List<string> Items;
    }

    public class ShopPanelUi : BaseBuildingPanelUi
    {
        public ShopData ShopData;
        Transform _buyContent;
        Transform _sellContent;

        GameObject _buyPanel;
        GameObject _sellPanel;

        PrefabController _prefabController;
        DatabaseController _databaseController;
        RandomContentController _randomContentController;
        MapController _mapController;

        Button _buyButton;
        Button _sellButton;
        Button _sellBatchButton;

        /// <summary>
        /// Only stackable items are registered here, keyed by item id, so later copies of the same
        /// id increment the first panel's count instead of adding a new panel.
        /// </summary>
        Dictionary<string, ItemPanelUi> _sellItemPanels;

        public override void WakeUp()
        {
            base.WakeUp();

            _buyContent = transform.Find("BuyPanel").Find("Viewport").Find("Content");
            _sellContent = transform.Find("SellPanel").Find("Viewport").Find("Content");

            _buyPanel = transform.Find("BuyPanel").gameObject;
            _sellPanel = transform.Find("SellPanel").gameObject;

            _buyButton = transform.Find("BuyButton").GetComponent<Button>();
            _sellButton = transform.Find("SellButton").GetComponent<Button>();
            _sellBatchButton = transform.Find("SellPanel").Find("SellBatchPanel").Find("SellBatchButton").GetComponent<Button>();

            _buyButton.GetComponent<Image>().color = Color.yellow;
            _sellButton.GetComponent<Image>().color = Color.white;

            _buyButton.onClick.AddOnlyListener(OnBuyTabClicked);
            _sellButton.onClick.AddOnlyListener(OnSellTabClicked);

            _sellBatchButton.onClick.AddOnlyListener(OnSellBatchClicked);

            _buyPanel.SetActive(true);
            _sellPanel.SetActive(false);
        }

        public override void Initialize(BuildingDefinition building)
        {
            base.Initialize(building);

            _prefabController = Get<PrefabController>();
            _databaseController = Get<DatabaseController>();
            _randomContentController = Get<RandomContentController>();
            _mapController = Get<MapController>();

            // Seeding with the building's seed makes the sequence of Random calls below repeat on
            // each visit, so the generated items and unique ids are the same each time. The calls
            // must stay in this order: one id draw per fixed item, then a generation seed and an
            // id draw per extra slot. Changing that order changes every id and would show
            // already-bought items again.
            UnityEngine.Random.InitState(Building.Seed);

            foreach (Transform child in _buyContent) Destroy(child.gameObject);
            foreach (Transform child in _sellContent) Destroy(child.gameObject);

            ShopData = JsonUtility.FromJson<ShopData>(building.Data);

            var remainingCount = ShopData.ItemCount;

            foreach (var itemId in ShopData.Items)
            {
                // The slot is counted before the bought check, so a bought item still uses up its
                // slot. For example, ItemCount 8 with 3 fixed ids leaves 5 generated slots. If
                // there are more fixed ids than ItemCount, the count goes negative and no items
                // are generated.
                remainingCount--;
                var itemClone = _databaseController.ItemDatabase.Items.First(x => x.Id == itemId).Clone();
                itemClone.UniqueId = itemClone.Name + building.Name + UnityEngine.Random.Range(0, 100000);
                itemClone.AdjustToLevel(building.Level);

                // Random.Range above has already run even when the item is skipped, which keeps
                // the later draws in the same order.
                if (_gameController.Player.BoughtItems.Contains(itemClone.UniqueId)) continue;

                var itemPanel = Instantiate(_prefabController.GetPrefab("ItemPanel"));
                itemPanel.transform.SetParent(_buyContent, false);
                var itemPanelUi = itemPanel.GetComponent<ItemPanelUi>();
                itemPanelUi.SetItem(itemClone, _gameController.Player.Hero);
                itemPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Buy (" + itemClone.Attrs.GetValInt("Cost") + "c)";
                itemPanelUi.Button1.onClick.AddListener(() => OnItemBuyClicked(itemPanelUi));
            }

            while (remainingCount > 0)
            {
                remainingCount--;
                var itemClone = _randomContentController.GenerateItem(UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue),
                    _mapController.CurrentMap.MasterSeed);

                itemClone.UniqueId = itemClone.Name + building.Name + UnityEngine.Random.Range(0, 100000);
                itemClone.AdjustToLevel(building.Level);

                if (_gameController.Player.BoughtItems.Contains(itemClone.UniqueId)) continue;

                var itemPanel = Instantiate(_prefabController.GetPrefab("ItemPanel"));
                itemPanel.transform.SetParent(_buyContent, false);
                var itemPanelUi = itemPanel.GetComponent<ItemPanelUi>();
                itemPanelUi.SetItem(itemClone, _gameController.Player.Hero);
                itemPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Buy (" + itemClone.Attrs.GetValInt("Cost") + "c)";
                itemPanelUi.Button1.onClick.AddListener(() => OnItemBuyClicked(itemPanelUi));
            }

            _sellItemPanels = new Dictionary<string, ItemPanelUi>();
            foreach (var item in _gameController.Player.Inventory)
            {
                // A stackable item whose id already has a panel adds to that panel's count.
                // Non-stackable items each get their own panel.
                if (item.IsStackable && _sellItemPanels.ContainsKey(item.Id))
                {
                    _sellItemPanels[item.Id].IncrementCount();
                    continue;
                }

                var itemPanel = Instantiate(_prefabController.GetPrefab("ItemPanel"));
                itemPanel.transform.SetParent(_sellContent, false);
                var itemPanelUi = itemPanel.GetComponent<ItemPanelUi>();
                itemPanelUi.SetItem(item, _gameController.Player.Hero);
                itemPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Sell (" + SellingValue(item.Attrs.GetVal("Cost")) + "c)";
                itemPanelUi.Button1.onClick.AddListener(() => OnItemSellClicked(itemPanelUi));

                if (item.IsStackable)
                {
                    _sellItemPanels.Add(item.Id, itemPanelUi);
                }
            }
        }

        /// <summary>
        /// Pays a tenth of the cost, rounded down. For example, a cost of 95 gives 9 and a cost of
        /// 9 gives 0.
        /// </summary>
        public int SellingValue(float cost)
        {
            return Mathf.FloorToInt(cost * 0.1f);
        }

        /// <summary>
        /// Does nothing when credits are below the cost. Recording the UniqueId is what hides the
        /// item when Initialize runs again with the same seed.
        /// </summary>
        public void OnItemBuyClicked(ItemPanelUi itemPanelUi)
        {
            var player = _gameController.Player;
            if (player.Credits >= itemPanelUi.Item.Attrs.GetValInt("Cost"))
            {
                player.Credits -= itemPanelUi.Item.Attrs.GetValInt("Cost");
                player.Inventory.Add(itemPanelUi.Item);
                player.BoughtItems.Add(itemPanelUi.Item.UniqueId);

                _gameController.SaveGame();
                Refresh();
            }
        }

        /// <summary>
        /// Sells the one item held by this panel, so a stacked panel sells a single unit. Removing
        /// its UniqueId from BoughtItems lets a bought item appear again in the shop it came from.
        /// </summary>
        public void OnItemSellClicked(ItemPanelUi itemPanelUi)
        {
            var player = _gameController.Player;
            player.Credits += SellingValue(itemPanelUi.Item.Attrs.GetVal("Cost"));
            player.Inventory.Remove(itemPanelUi.Item);
            player.BoughtItems.Remove(itemPanelUi.Item.UniqueId);

            _gameController.SaveGame();
            Refresh();
        }

        public void OnSellBatchClicked()
        {
            // ToList makes a snapshot, because removing from Inventory while enumerating the Where
            // query would break the enumeration. Every Common item in the inventory is sold.
            var commonItems = _gameController.Player.Inventory.Where(x => x.RarityVal == Rarity.Common).ToList();
            foreach (var item in commonItems)
            {
                _gameController.Player.Credits += SellingValue(item.Attrs.GetVal("Cost"));
                _gameController.Player.Inventory.Remove(item);
                _gameController.Player.BoughtItems.Remove(item.UniqueId);
            }
            _gameController.SaveGame();
            Refresh();
        }

        public void OnBuyTabClicked()
        {
            _buyButton.GetComponent<Image>().color = Color.yellow;
            _sellButton.GetComponent<Image>().color = Color.white;

            _buyPanel.SetActive(true);
            _sellPanel.SetActive(false);
        }

        public void OnSellTabClicked()
        {
            _buyButton.GetComponent<Image>().color = Color.white;
            _sellButton.GetComponent<Image>().color = Color.yellow;


            _buyPanel.SetActive(false);
            _sellPanel.SetActive(true);
        }
    }
}
