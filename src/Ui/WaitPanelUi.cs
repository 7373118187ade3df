/*
 * While the player travels or crawls a dungeon, shows the time left and the progress, and ends the
 * wait once the real finish time has passed or a Dark Orb or a watched ad cuts it short. Show must
 * run first: it fetches the controllers, finds the destination on the current map and derives the
 * start time that Update's progress uses. Ending a town trip moves the player there, clears the
 * wait, saves and opens the town; ending a dungeon wait starts a seeded replay in the
 * DungeonPanel. The skip paths only move the finish times to now and save.
 */
using System;
using System.Linq;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Town;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    /// <summary>
    /// Counts down a trip (Player.WaitInfo) and, when RealFinish comes, arrives in the town or
    /// replays the dungeon run.
    /// </summary>
    public class WaitPanelUi : BasePanelUi
    {
        private Text _destinationText;
        private Text _timeLeftText;
        private Text _progressText;
        private Button _darkOrbButton;
        private SkipTravelButton _skipTravelButton;

        private GameController _gameController;
        private UiController _uiController;
        private TownController _townController;
        private DungeonController _dungeonController;
        private NotificationController _notificationController;

        private DungeonDefinition _dungeon;
        private DateTime _start;

        public override void WakeUp()
        {
            base.WakeUp();
            _destinationText = transform.Find("TopPanel").Find("DestinationText").GetComponent<Text>();
            _timeLeftText = transform.Find("MiddlePanel").Find("TimeLeftText").GetComponent<Text>();
            _progressText = transform.Find("MiddlePanel").Find("ProgressText").GetComponent<Text>();
            _darkOrbButton = transform.Find("BottomPanel").Find("DarkOrbButton").GetComponent<Button>();
            _darkOrbButton.onClick.AddOnlyListener(OnDarkOrbClicked);
            _skipTravelButton = transform.Find("SkipTravelButton").GetComponent<SkipTravelButton>();
            // A watched ad ends the wait just as a spent Dark Orb does, without using one.
            _skipTravelButton.AdWatched = EndWaitNow;
        }

        public override void Show()
        {
            base.Show();
            _gameController = Get<GameController>();
            _uiController = Get<UiController>();
            _townController = Get<TownController>();
            _dungeonController = Get<DungeonController>();
            _notificationController = Get<NotificationController>();

            Player player = _gameController.Player;
            MapDefinition map = Get<MapController>().CurrentMap;
            // WaitInfo keeps no start time; it is Finish less the trip's duration, which the
            // player cannot change while waiting.
            int duration;
            if (player.WaitInfo.Type == WaitType.Town)
            {
                TownDefinition town = map.Towns.First(x => x.Id == player.WaitInfo.DestinationId);
                duration = town.TravelDurationTo(player, map);
                _destinationText.text = "Travelling to " + town.Name;
            }
            else
            {
                _dungeon = map.Dungeons.First(x => x.Id == player.WaitInfo.DestinationId);
                duration = _dungeon.GetCrawlDuration(player);
                _destinationText.text = "Scavenging " + _dungeon.Name;
            }

            // Finish at 12:10:00 with a 600-second trip gives a start of 12:00:00.
            _start = player.WaitInfo.Finish.AddSeconds(-duration);
            _darkOrbButton.transform.Find("Text").GetComponent<Text>().text =
                $"Use Dark Orb ({player.Inventory.Count(x => x.Id == "DarkOrb")})";
        }

        private void Update()
        {
            // Returns until the panel is showing, since the fields read below are set by Show.
            if (!Showing) return;

            WaitInfo waitInfo = _gameController.Player.WaitInfo;
            DateTime now = DateTime.Now;
            if (now >= waitInfo.RealFinish)
            {
                EndWait();
                return;
            }

            // A dungeon run that ends early reaches RealFinish before Finish, short of 100%.
            _timeLeftText.text = "Time left: " + (waitInfo.RealFinish - now).ToString(@"hh\:mm\:ss");
            // Start 12:00, Finish 12:10, now 12:05: 300 / 600 gives 50%. If RealFinish is 12:08,
            // the last value shown is near 80% before EndWait runs.
            double progress = (now - _start).TotalSeconds / (waitInfo.Finish - _start).TotalSeconds;
            _progressText.text = $"Progress: {progress * 100:0}%";
        }

        private void EndWait()
        {
            Player player = _gameController.Player;
            if (player.WaitInfo.Type == WaitType.Town)
            {
                player.CurrentTown = player.WaitInfo.DestinationId;
                // Each town is recorded at most once in TraveledTowns.
                if (!player.TraveledTowns.Contains(player.CurrentTown))
                    player.TraveledTowns.Add(player.CurrentTown);
                // Replaced before the save, so the stored game no longer holds this trip.
                player.WaitInfo = new WaitInfo();
                // The town is initialized before TownPanel shows, since that panel's Show reads
                // TownController.CurrentTown.
                _townController.InitTown();
                _gameController.SaveGame();
                _uiController.Show("TownPanel");
            }
            else
            {
                // WaitInfo stays: the replay is seeded like the simulation behind TravelResult,
                // which the ResultPanel reads and then clears.
                _dungeonController.Initialize(_dungeon, player.WaitInfo.TravelSeed);
                _uiController.Show("DungeonPanel");
            }
        }

        public void OnDarkOrbClicked()
        {
            Item darkOrb = _gameController.Player.Inventory.FirstOrDefault(x => x.Id == "DarkOrb");
            // With no orb in the inventory the click does nothing.
            if (darkOrb == null) return;

            _gameController.Player.Inventory.Remove(darkOrb);
            EndWaitNow();
        }

        /// <summary>
        /// The next Update finds the wait over and ends it.
        /// </summary>
        private void EndWaitNow()
        {
            WaitInfo waitInfo = _gameController.Player.WaitInfo;
            // Both times are set, so neither the countdown nor the progress in the saved wait has
            // any time left.
            waitInfo.RealFinish = waitInfo.Finish = DateTime.Now;
            // Scheduled notifications are cancelled, since the wait ends now.
            _notificationController.CancelScheduled();
            _gameController.SaveGame();
        }
    }
}
