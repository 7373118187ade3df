/*
 * Shows the player's hero in an inn building panel with three tabs: hero stats, an inventory list
 * and equipped gear. WakeUp finds the child objects by their hierarchy names and wires the tab
 * buttons. It must run before Initialize, which writes into the cached texts, the inventory
 * content transform and the gear slot panels. Initialize rebuilds every row from the player's
 * current hero and inventory. Item buttons change the player's state through the game controller,
 * save, then call Refresh, while the suicide button deletes the save and reloads the first scene.
 */
using Melvania.Base.Controller;
using Melvania.Base.Helper;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Ui.Building;
using System.Collections.Generic;
using Melvania.Base.Structure;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
	public class InnPanelUi : BaseBuildingPanelUi
	{
		/// <summary>
		/// Parent of the instantiated inventory rows; Initialize destroys its children before
		/// adding new ones.
		/// </summary>
		private Transform _invContent;
		private GameObject _heroPanel;
		private GameObject _invPanel;
		private GameObject _equPanel;
		private PrefabController _prefabController;
		private SpriteController _spriteController;
		private Button _heroButton;
		private Button _invButton;
		private Button _equButton;
		private Text _levelText;
		private Text _statsText;
		private Text _attrsText;
		private Text _heroNameText;
		private Button _suicideButton;

		/// <summary>
		/// Maps each of the six equipment slot types to its slot panel under EquPanel.
		/// </summary>
		private Dictionary<ItemType, GameObject> _gearPanels;
		/// <summary>
		/// Inventory rows keyed by item Id; Initialize looks rows up here to merge stackable items
		/// into one counted row.
		/// </summary>
		private Dictionary<string, ItemPanelUi> _itemPanels;


		public override void WakeUp()
		{
			base.WakeUp();
			// Every Find in this method depends on the exact child names in the prefab hierarchy;
			// a renamed child makes the lookup return null and the chained call throws.
			_invContent = transform.Find("InvPanel").Find("Viewport").Find("Content");

			_heroPanel = transform.Find("HeroPanel").gameObject;

			_invPanel = transform.Find("InvPanel").gameObject;
			_equPanel = transform.Find("EquPanel").gameObject;

			_heroButton = transform.Find("HeroButton").GetComponent<Button>();
			_invButton = transform.Find("InvButton").GetComponent<Button>();
			_equButton = transform.Find("EquButton").GetComponent<Button>();

			// The panel opens on the hero tab: its button is yellow, the others white, and only
			// HeroPanel is active. OnHeroTabClicked repeats this state.
			_heroButton.GetComponent<Image>().color = Color.yellow;
			_invButton.GetComponent<Image>().color = Color.white;
			_equButton.GetComponent<Image>().color = Color.white;
			_heroButton.onClick.AddOnlyListener(OnHeroTabClicked);
			_invButton.onClick.AddOnlyListener(OnInvTabClicked);
			_equButton.onClick.AddOnlyListener(OnEquTabClicked);

			_heroPanel.SetActive(true);
			_invPanel.SetActive(false);
			_equPanel.SetActive(false);

			_levelText = _heroPanel.transform.Find("LevelText").GetComponent<Text>();
			_statsText = _heroPanel.transform.Find("StatsText").GetComponent<Text>();
			_attrsText = _heroPanel.transform.Find("AttrsText").GetComponent<Text>();
			_heroNameText = _heroPanel.transform.Find("HeroNameText").GetComponent<Text>();
			_suicideButton = _heroPanel.transform.Find("SuicideButton").GetComponent<Button>();
			_suicideButton.onClick.AddOnlyListener(OnSuicideClicked);

			_gearPanels = new Dictionary<ItemType, GameObject>();
			_gearPanels.Add(ItemType.HeadArmor, _equPanel.transform.Find("HeadGearPanel").gameObject);
			_gearPanels.Add(ItemType.BodyArmor, _equPanel.transform.Find("BodyGearPanel").gameObject);
			_gearPanels.Add(ItemType.LegArmor, _equPanel.transform.Find("LegGearPanel").gameObject);
			_gearPanels.Add(ItemType.Ring, _equPanel.transform.Find("RingGearPanel").gameObject);
			_gearPanels.Add(ItemType.Weapon, _equPanel.transform.Find("WeaponGearPanel").gameObject);
			_gearPanels.Add(ItemType.Offhand, _equPanel.transform.Find("OffhandGearPanel").gameObject);

		}


		public override void Initialize(BuildingDefinition building)
		{
			base.Initialize(building);
			_prefabController = Get<PrefabController>();
			_spriteController = Get<SpriteController>();

			// Unity's Destroy is deferred to the end of the frame, so old rows still sit under the
			// content transform while the new ones are added.
			foreach (Transform child in _invContent)
			{
				Destroy(child.gameObject);
			}
			_heroNameText.text = "<b>" + _gameController.Player.Hero.NickName + "</b>";
			_statsText.text = string.Empty;
			foreach (KeyValuePair<string, int> stat in _gameController.Player.Hero.Stats)
			{
				_statsText.text += stat.Key + ": " + stat.Value + "\n";
			}
			_attrsText.text = string.Empty;
			foreach (Attr attr in _gameController.Player.Hero.Attrs)
			{
				// The "0.##" format keeps up to two decimals and drops trailing zeros. For
				// example, 2 prints as "2", 1.5 as "1.5" and 3.456 as "3.46".
				_attrsText.text += attr.Name + ": " + attr.Value.ToString("0.##") + "\n";
			}
			_levelText.text = "Level: " + _gameController.Player.Hero.Level
				+ "\nXp: " + _gameController.Player.Hero.Xp + " / " + _gameController.Player.Hero.NextLevelReqXp;

			_itemPanels = new Dictionary<string, ItemPanelUi>();

			foreach (Item item in _gameController.Player.Inventory)
			{
				// Only dark orb rows are added to _itemPanels (see below), so only stackable dark
				// orbs merge into one row. Two stackable dark orbs with the same Id give one row
				// whose count is incremented, while other stackable items each get their own row.
				if (item.IsStackable && _itemPanels.ContainsKey(item.Id))
				{
					_itemPanels[item.Id].IncrementCount();
					continue;
				}

				GameObject itemPanel = Instantiate(_prefabController.GetPrefab("ItemPanel"));
				itemPanel.transform.SetParent(_invContent, false);
				ItemPanelUi itemPanelUi = itemPanel.GetComponent<ItemPanelUi>();
				itemPanelUi.SetItem(item, _gameController.Player.Hero);

				if (item.IsUsable)
				{
					itemPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Use";
					// itemPanelUi is declared inside the loop body, so each lambda captures its
					// own row rather than the last one built.
					itemPanelUi.Button1.onClick.AddListener(() => OnItemUseClicked(itemPanelUi));
				}
				else if (item.TypeVal == ItemType.DarkOrb)
				{
					itemPanelUi.Button1.gameObject.SetActive(false);
					_itemPanels.Add(item.Id, itemPanelUi);
				}
				else
				{
					itemPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Equip";
					itemPanelUi.Button1.onClick.AddListener(() => OnItemEquipClicked(itemPanelUi));
				}
			}

			foreach (KeyValuePair<ItemType, GameObject> gearSet in _gearPanels)
			{
				// The slot is looked up by the enum member's name, so the names used by GetGear
				// must match the ItemType names.
				Item gear = _gameController.Player.Hero.GetGear(gearSet.Key.ToString());
				if (gear != null)
				{
					gearSet.Value.transform.Find("GearImage").gameObject.SetActive(true);
					gearSet.Value.transform.Find("GearImage").GetComponent<Image>().sprite = _spriteController.GetSprite(gear.SpritePre);
					gearSet.Value.GetComponent<TooltipTriggerUi>().Set(gear, _gameController.Player.Hero);
				}
				else
				{
					// Empty slots clear the tooltip and hide the image so that gear shown on an
					// earlier build does not remain.
					gearSet.Value.GetComponent<TooltipTriggerUi>().Set(null);
					gearSet.Value.transform.Find("GearImage").gameObject.SetActive(false);
				}
			}
		}


		public void OnItemEquipClicked(ItemPanelUi itemPanelUi)
		{
			_gameController.Player.EquipGear(itemPanelUi.Item);
			// The game is saved right after the state change and before Refresh rebuilds the view.
			_gameController.SaveGame();
			Refresh();
		}

		public void OnItemUseClicked(ItemPanelUi itemPanelUi)
		{
			_gameController.Player.UseItem(itemPanelUi.Item);
			_gameController.SaveGame();
			Refresh();
		}

		public void OnHeroTabClicked()
		{
			_heroButton.GetComponent<Image>().color = Color.yellow;
			_invButton.GetComponent<Image>().color = Color.white;
			_equButton.GetComponent<Image>().color = Color.white;
			_heroPanel.SetActive(true);
			_invPanel.SetActive(false);
			_equPanel.SetActive(false);
		}

		public void OnInvTabClicked()
		{
			_heroButton.GetComponent<Image>().color = Color.white;
			_invButton.GetComponent<Image>().color = Color.yellow;
			_equButton.GetComponent<Image>().color = Color.white;
			_heroPanel.SetActive(false);
			_invPanel.SetActive(true);
			_equPanel.SetActive(false);
		}

		public void OnEquTabClicked()
		{
			_heroButton.GetComponent<Image>().color = Color.white;
			_invButton.GetComponent<Image>().color = Color.white;
			_equButton.GetComponent<Image>().color = Color.yellow;
			_heroPanel.SetActive(false);
			_invPanel.SetActive(false);
			_equPanel.SetActive(true);
		}

		public void OnSuicideClicked()
		{
			_gameController.DeleteSave();
			AnalyticsEvent.GameOver();
			// After the save is deleted and the analytics game-over event is sent, the scene at
			// build index 0 is loaded.
			SceneManager.LoadScene(0);
		}
	}
}
