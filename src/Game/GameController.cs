/*
 * Drives game start-up and holds the single Player object that gets saved. Init caches the other
 * controllers and starts the intro animation, passing InitGame to it. InitGame loads a save and
 * either shows the menu or rebuilds the map, town and panels for the loaded player.
 * SetStartingPlayer builds a fresh Player for a new game, and both paths go through InitMap and
 * AddStarterItems. The controller fields are set only in Init, so the other methods depend on Init
 * having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Input;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Sound;
using Melvania.RpgSimGame.Town;
using Melvania.RpgSimGame.Ui;
using UnityEngine;
using UnityEngine.Analytics;

namespace Melvania.RpgSimGame.Game
{
    public class GameController : SingletonMonoBehaviour
    {
        /// <summary>
        /// Stays null until InitGame loads a save or SetStartingPlayer creates a new one; InitMap,
        /// AddStarterItems and SaveGame all dereference it.
        /// </summary>
        public Player Player;

        private DatabaseController _databaseController;
        private SaveController _saveController;
        private UiController _uiController;
        private MapController _mapController;
        private TownController _townController;
        private NotificationController _notificationController;
        private InputController _inputController;

        public override void WakeUp()
        {
            base.WakeUp();

            // Init Push Notifications
            UTNotifications.Manager.Instance.Initialize(false, 0, false);
        }

        public override void Init()
        {
            base.Init();

            // These lookups fill the fields that every later method uses; calling those methods
            // before Init leaves them working on null fields.
            _databaseController = Get<DatabaseController>();
            _saveController = Get<SaveController>();
            _uiController = Get<UiController>();
            _mapController = Get<MapController>();
            _townController = Get<TownController>();
            _notificationController = Get<NotificationController>();
            _inputController = Get<InputController>();

            // SoundController
            var soundController = Get<SoundController>();
            soundController.PlayMusic("Menu");

            // Ui
            var introUi = Get<IntroPanelUi>();
            StartCoroutine(introUi.Animate(InitGame));
        }

        public void InitGame()
        {
            Player = _saveController.Load();
            // A null load means there is no save, so the menu is shown and the map is left
            // untouched.
            if (Player == null)
            {
                _uiController.Show("MenuPanel");
            }
            else
            {
                // clear map
                foreach (Transform child in GameObject.Find("_Map").transform.Find("Bg"))
                {
                    Destroy(child.gameObject);
                }

                InitMap();
                // Runs on every load of an existing save, so older saves get upgraded.
                AddStarterItems();
                if (Player.WaitInfo.Type != WaitType.None)
                {
                    _uiController.Show("WaitPanel");
                }
                else
                {
                    _uiController.Show("MapPanel");
                }

                _townController.InitTown();
            }

            // Reached on both branches, so input is bootstrapped whether or not a save exists.
            _inputController.Bootstrap();
        }

        public void SetStartingPlayer(string startingClassName, string nickName)
        {
            Player = new Player();
            // First throws InvalidOperationException when no starter class has the given name, and
            // the as-cast yields null if Clone returns something that is not a Hero.
            Player.Hero = _databaseController.HeroDatabase.StarterClasses.First(x => x.EntityName == startingClassName).Clone() as Hero;
            Player.Hero.AdjustToLevel(1);
            Player.Hero.NickName = nickName;
            Player.Hero.ApplyStats();
            Player.CurrentMapName = "MainMap";
            // Must run before the next line, which reads _mapController.CurrentMap after MainMap
            // is drawn.
            InitMap();
            Player.CurrentTown = _mapController.CurrentMap.StartingTown;
            Player.BoughtItems = new List<string>();
            Player.Inventory = new List<Item>();
            Player.Credits = 10;
            Player.TrainPoints = 0;
            Player.WaitInfo = new WaitInfo();
            Player.DiscoveredDungeons = new List<string>();
            // The starting town's dungeons count as completed, and the town and its neighbours
            // count as traveled; a start town with two neighbours gives three traveled towns.
            var curTown = _mapController.CurrentMap.Towns.First(x => x.Id == Player.CurrentTown);
            Player.CompletedDungeons = new List<string>();
            Player.CompletedDungeons.AddRange(curTown.Dungeons);
            Player.TraveledTowns = new List<string>();
            Player.TraveledTowns.Add(Player.CurrentTown);
            Player.TraveledTowns.AddRange(curTown.NeighbourTowns);
            Player.Companions = new List<Companion>();
            Player.DungeonCompanions = new List<string>();
            Player.BuildingTutCheck = new Dictionary<BuildingType, bool>();
            Player.AdWatchTimes = new List<DateTime>();
            // Every BuildingType value starts as false, one key per enum member.
            foreach (var buildingType in Enum.GetValues(typeof(BuildingType)))
            {
                Player.BuildingTutCheck.Add((BuildingType) buildingType, false);
            }

            // Must come after Inventory is created above, because it adds to that list.
            AddStarterItems();
            _townController.InitTown();
            _saveController.Save(Player);

            AnalyticsEvent.GameStart();

            _notificationController.Show(
                "<size=50>My journey has begun!</size>\nI am in a ruined town. I need to find my way out of this place. I feel weak, I need supplies for my travels.",
                null, null, false, "Continue", "Cancel", null, null);
            _notificationController.Show(
                "The town has some places that are run by some folks. Maybe I can check my stuff at the half wracked hotel. There is also a merchant that sells some stuff.",
                "map_town", null, false, "Continue", "Cancel", null, null);
            _notificationController.Show(
                "I saw some deserted places around. Maybe trying to scavenge some items from them might help.",
                "map_dungeon", null, false, "Continue", "Cancel", null, null);
            _uiController.Show("MapPanel");
        }

        public void SaveGame()
        {
            _saveController.Save(Player);
        }

        /// <summary>
        /// Removes only the stored save; the in-memory Player is left as it is.
        /// </summary>
        public void DeleteSave()
        {
            _saveController.Delete();
        }

        public void InitMap()
        {
            _mapController.DrawMap(Player.CurrentMapName);
            // MergeWithMap receives CurrentMap as it stands after DrawMap, so the order of these
            // two calls matters.
            _databaseController.MergeWithMap(_mapController.CurrentMap);
        }

        /// <summary>
        /// Gives three dark orbs only to players whose save has CameFromVersion below 2, then marks
        /// the player as version 2 so that a later load adds none.
        /// </summary>
        public void AddStarterItems()
        {
            if (Player.CameFromVersion < 2)
            {
                for (var i = 0; i < 3; i++)
                {
                    Player.Inventory.Add(_databaseController.ItemDatabase.GetDarkOrb());
                }

                Player.CameFromVersion = 2;
            }
        }
    }
}
