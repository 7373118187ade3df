/*
 * Starts a timed wait when the player travels to a town or enters a dungeon. Both paths fill the
 * player's WaitInfo with destination, wait type, two finish times, a TravelResult and a random
 * seed, then save the game, schedule a notification for that WaitInfo, send an analytics event and
 * show the "WaitPanel". Town travel stores a finished result with progress 1 and no gains. A
 * dungeon is simulated to the end before the wait begins, and its progress shortens the real
 * finish time. TravelResult and WaitInfo are the serializable data kept on the player.
 */
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Ui;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

namespace Melvania.RpgSimGame.Game {
    public class TravelController : SingletonMonoBehaviour {
        private GameController _gameController;
        private DungeonController _dungeonController;
        private UiController _uiController;
        private NotificationController _notificationController;
        private MapController _mapController;

        /// <summary>
        /// Caches the controllers used by both ProcessTravel overloads, so it has to run before
        /// either of them is called.
        /// </summary>
        public override void Init() {
            _gameController = Get<GameController>();
            _dungeonController = Get<DungeonController>();
            _uiController = Get<UiController>();
            _notificationController = Get<NotificationController>();
            _mapController = Get<MapController>();
        }

        public void ProcessTravel(TownDefinition fromTown, TownDefinition toTown) {
            // The hash of a fresh Guid gives a seed that differs per trip and can be any int,
            // negative included; it is stored in WaitInfo next to the result.
            int seed = Guid.NewGuid().GetHashCode();
            // There is no simulation for towns, so the result is complete at once, and its gain
            // lists are the empty ones made by the constructor.
            TravelResult travelResult = new TravelResult {
                Progress = 1,
                Done = true
            };

            _gameController.Player.WaitInfo.DestinationId = toTown.Id;
            _gameController.Player.WaitInfo.Type = WaitType.Town;
            // Both finish times use the same duration, so towns have no early real finish as
            // dungeons do.
            _gameController.Player.WaitInfo.RealFinish = DateTime.Now.AddSeconds(toTown.TravelDurationTo(_gameController.Player, _mapController.CurrentMap));
            _gameController.Player.WaitInfo.Finish = DateTime.Now.AddSeconds(toTown.TravelDurationTo(_gameController.Player, _mapController.CurrentMap));
            _gameController.Player.WaitInfo.TravelResult = travelResult;
            _gameController.Player.WaitInfo.TravelSeed = seed;
            _gameController.SaveGame();

            _notificationController.Schedule(_gameController.Player.WaitInfo);

            AnalyticsEvent.Custom("travel_start", new Dictionary<string, object> { { "name", toTown.Id } });

            _uiController.Show("WaitPanel");
        }

        public void ProcessTravel(DungeonDefinition dungeon) {
            int seed = Guid.NewGuid().GetHashCode();
            // The dungeon has to be initialized with the seed before Simulate runs.
            _dungeonController.Initialize(dungeon, seed);

            // Simulate is an enumerator drained here in a tight loop, so the whole run finishes
            // inside this call and no frames pass. It needs a scene object named
            // "_DungeonSimPanel" with a DungeonSimPanelUi component.
            IEnumerator simulation = _dungeonController.Simulate(dungeon, GameObject.Find("_DungeonSimPanel").GetComponent<DungeonSimPanelUi>());
            while (simulation.MoveNext()) { }

            TravelResult travelResult = _dungeonController.TravelResult;

            _gameController.Player.WaitInfo.DestinationId = dungeon.Id;
            _gameController.Player.WaitInfo.Type = WaitType.Dungeon;
            // RealFinish is the larger of crawl time times progress and a quarter of the crawl
            // time. For a 200 s crawl, progress 0.3 gives max(60, 50) = 60 s, and progress 0.1
            // gives 50 s. Finish is always the full crawl time.
            _gameController.Player.WaitInfo.RealFinish = DateTime.Now.AddSeconds(Mathf.Max(dungeon.GetCrawlDuration(_gameController.Player) * _dungeonController.TravelResult.Progress, dungeon.GetCrawlDuration(_gameController.Player) / 4f));
            _gameController.Player.WaitInfo.Finish = DateTime.Now.AddSeconds(dungeon.GetCrawlDuration(_gameController.Player));
            _gameController.Player.WaitInfo.TravelResult = travelResult;
            _gameController.Player.WaitInfo.TravelSeed = seed;
            _gameController.SaveGame();

            _notificationController.Schedule(_gameController.Player.WaitInfo);

            AnalyticsEvent.LevelStart(dungeon.Id);

            _uiController.Show("WaitPanel");
        }
    }

    /// <summary>
    /// Outcome of a trip. Progress scales the dungeon's real finish time, and towns store 1.
    /// </summary>
    [Serializable]
    public class TravelResult {

        #region Variables

        public int GainedCredits;
        public int GainedXp;
        public List<Item> GainedItems;
        public float Progress;
        public bool Done;
        public List<Companion> GainedCompanions;
        #endregion

        #region Constructors

        /// <summary>
        /// New instances start with empty lists, not null ones.
        /// </summary>
        public TravelResult() {
            GainedItems = new List<Item>();
            GainedCompanions = new List<Companion>();
        }
        #endregion
    }

    /// <summary>
    /// Saved description of the player's current wait. Type and DestinationId say what is awaited,
    /// and the two DateTimes mark when it ends.
    /// </summary>
    [Serializable]
    public class WaitInfo {

        #region Variables

        public WaitType Type;
        public DateTime Finish;
        public DateTime RealFinish;
        public TravelResult TravelResult;
        public int TravelSeed;
        public string DestinationId = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// A new WaitInfo always holds a non-null, empty TravelResult.
        /// </summary>
        public WaitInfo() {
            TravelResult = new TravelResult();
        }
        #endregion
    }
}
