/*
 * Shows the outcome of a finished scavenge and then applies it to the player. Show fills the
 * heading, XP and credit texts from the player's WaitInfo.TravelResult and builds loot panels,
 * merging stackable items, without changing any player data. Clicking back to town applies XP,
 * credits, items and companions and queues level-up and join messages through
 * NotificationController. It then updates the dungeon lists and analytics, clears WaitInfo, saves,
 * and opens either the end panel or the map panel.
 */
using System;
using System.Collections.Generic;
using Melvania.Base.Controller;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Sound;
using UnityEngine.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Application = UnityEngine.Application;
using Random = UnityEngine.Random;

namespace Melvania.RpgSimGame.Ui
{
    public class ResultPanelUi : BasePanelUi
    {
        private Text _resultHeadingText;
        private Text _gainedXpText;
        private Text _gainedCreditsText;
        private Transform _lootContent;
        private Button _backToTownButton;
        private GameController _gameController;
        private UiController _uiController;
        private PrefabController _prefabController;
        private DatabaseController _databaseController;
        private DungeonController _dungeonController;
        private NotificationController _notificationController;
        private MapController _mapController;
        /// <summary>
        /// Loot panels of stackable items, keyed by item id and rebuilt on each Show.
        /// </summary>
        private Dictionary<string, ItemPanelUi> _itemPanels;

        public override void Show()
        {
            base.Show();
            // Hands screen sleep back to the system setting.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            _resultHeadingText = transform.Find("TopPanel").Find("ResultHeadingText").GetComponent<Text>();
            _gainedXpText = transform.Find("MiddlePanel").Find("GainedXpText").GetComponent<Text>();
            _gainedCreditsText = transform.Find("MiddlePanel").Find("GainedCreditsText").GetComponent<Text>();
            _backToTownButton = transform.Find("BottomPanel").Find("BackToTownButton").GetComponent<Button>();
            _lootContent = transform.Find("MiddlePanel").Find("LootPanel").Find("Viewport").Find("Content");

            _gameController = BaseMonoBehaviour.Get<GameController>();
            _uiController = BaseMonoBehaviour.Get<UiController>();
            _databaseController = BaseMonoBehaviour.Get<DatabaseController>();
            _prefabController = BaseMonoBehaviour.Get<PrefabController>();
            _dungeonController = BaseMonoBehaviour.Get<DungeonController>();
            _notificationController = BaseMonoBehaviour.Get<NotificationController>();
            _mapController = BaseMonoBehaviour.Get<MapController>();

            _backToTownButton.onClick.AddOnlyListener(OnBackToTownClicked);

            // Panels left from a previous Show are destroyed before new ones are added.
            foreach (Transform t in _lootContent)
                Destroy(t.gameObject);

            var travelResult = _gameController.Player.WaitInfo.TravelResult;
            _resultHeadingText.text = travelResult.Done ? "Scavenge Successful!" : "Scavenge Failed!";
            _gainedXpText.text = "+" + travelResult.GainedXp + " XP";
            _gainedCreditsText.text = "+" + travelResult.GainedCredits + " Credits";

            // Stackable items share one panel. For gains A, A, B where only A is stackable, there
            // are two panels, and A's count is incremented once. Non-stackable items each get
            // their own panel and are never stored in the dictionary.
            _itemPanels = new Dictionary<string, ItemPanelUi>();
            foreach (var item in travelResult.GainedItems)
            {
                if (item.IsStackable && _itemPanels.ContainsKey(item.Id))
                {
                    _itemPanels[item.Id].IncrementCount();
                    continue;
                }

                var go = Instantiate(_prefabController.GetPrefab("ItemPanel"));
                go.transform.SetParent(_lootContent, false);

                var itemPanelUi = go.GetComponent<ItemPanelUi>();
                itemPanelUi.SetItem(item, _gameController.Player.Hero);
                itemPanelUi.Button1.gameObject.SetActive(false);

                if (item.IsStackable)
                    _itemPanels.Add(item.Id, itemPanelUi);
            }

            BaseMonoBehaviour.Get<SoundController>().PlayMusic("Menu");
        }

        public void OnBackToTownClicked()
        {
            // WaitInfo supplies the result and the destination id until its reset below, and the
            // travelResult local keeps the result after that.
            var travelResult = _gameController.Player.WaitInfo.TravelResult;

            var levelsGained = _gameController.Player.GainXp(travelResult.GainedXp);
            // Messages are skipped only when the final dungeon was completed, with isLastDungeon
            // and Done both true. A failed run in the final dungeon still shows them.
            var isLastDungeon = _mapController.CurrentMap.EndDungeon == _gameController.Player.WaitInfo.DestinationId;

            // A positive GainXp result triggers a level-up message that shows the hero's new
            // level.
            if (levelsGained > 0 && (!isLastDungeon || !travelResult.Done))
            {
                _notificationController.Show($"Experience from the scavenge made you stronger. " +
                                             $"You are now level {_gameController.Player.Hero.Level}.", hero:_gameController.Player.Hero);
            }

            _gameController.Player.Credits += travelResult.GainedCredits;
            // Each companion in DungeonParty gets the full GainedXp, not a share of it.
            foreach (var companion in _gameController.Player.DungeonParty)
            {
                levelsGained = companion.GainXp(travelResult.GainedXp);

                if (levelsGained > 0 && (!isLastDungeon || !travelResult.Done))
                {
                    _notificationController.Show($"{companion.EntityName} feels better and stronger. " +
                                                 $"He is now level {companion.Level}.", hero: companion);
                }
            }

            foreach (var item in travelResult.GainedItems)
                _gameController.Player.Inventory.Add(item);

            foreach (var gainedCompanion in travelResult.GainedCompanions)
            {
                _gameController.Player.Companions.Add(gainedCompanion);

                var message = $"On my way back to the city, somebody named {gainedCompanion.EntityName} wanted to join me on my journey.";
                // A non-empty JoinText replaces the default join message, while null and empty
                // both keep the default.
                if (gainedCompanion.JoinText != null && gainedCompanion.JoinText != string.Empty)
                {
                    message = gainedCompanion.JoinText;
                }

                if (!isLastDungeon || !travelResult.Done)
                {
                    _notificationController.Show(message, hero: gainedCompanion);
                }
            }
            // The destination is added to DiscoveredDungeons whatever the outcome, and to
            // CompletedDungeons only on success. The Contains checks keep both lists free of
            // repeats.
            if (!_gameController.Player.DiscoveredDungeons.Contains(_gameController.Player.WaitInfo.DestinationId))
                _gameController.Player.DiscoveredDungeons.Add(_gameController.Player.WaitInfo.DestinationId);

            if (travelResult.Done)
            {
                AnalyticsEvent.LevelComplete(_gameController.Player.WaitInfo.DestinationId);
                if (!_gameController.Player.CompletedDungeons.Contains(_gameController.Player.WaitInfo.DestinationId))
                    _gameController.Player.CompletedDungeons.Add(_gameController.Player.WaitInfo.DestinationId);
            }
            else
            {
                AnalyticsEvent.LevelFail( _gameController.Player.WaitInfo.DestinationId);
            }
            
            // The reset comes after every use of WaitInfo.DestinationId above; moved earlier,
            // those uses would read the fresh WaitInfo. Saving follows, so the applied rewards and
            // the cleared wait are written together.
            _gameController.Player.WaitInfo = new WaitInfo();
            _gameController.SaveGame();
            

            // Completing the final dungeon ends on the end panel, and every other outcome returns
            // to the map.
            if (travelResult.Done && isLastDungeon)
            {
                _uiController.Show("EndPanel");
                return;
            }

            _uiController.Show("MapPanel");
        }

        public override void Escape()
        {
            base.Escape();
            Application.Quit();
        }
    }
}
