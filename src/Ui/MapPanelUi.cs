/*
 * Map screen for choosing where the player travels next. WakeUp caches the panel's widgets and the
 * indicators under the "_Map" object and binds the button handlers. Show runs each time the panel
 * opens: it looks up the controllers, centres the camera on the player's current town, resets the
 * selection and refreshes highlights and the dark orb count. Selecting a map node reveals a travel
 * button for a neighbouring town or for a dungeon of the current town. The travel handlers check
 * restrictions and hand off to the travel controller, and Update keeps the floating buttons over
 * their map positions every frame.
 */
using Melvania.Base.Helper;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class MapPanelUi : BasePanelUi
    {
        private Text _mapHeadingText;

        private MapController _mapController;
        private GameController _gameController;
        private UiController _uiController;
        private TravelController _travelController;
        private NotificationController _notificationController;

        private GameObject _selectionIndicator;
        private GameObject _currentIndicator;
        /// <summary>
        /// Set in Show from the player's CurrentTown; every selection rule and the go-to-town
        /// button placement are measured from it.
        /// </summary>
        private TownDefinition _currentTown;
        /// <summary>
        /// Holds the last accepted selection only; rejected clicks leave it unchanged, and Show
        /// does not clear it.
        /// </summary>
        private MapNode _selectedNode;



        private Button _goToTownButton;
        private Button _travelToTownButton;
        private Button _travelToDungeonButton;

        #region ControlsButton
        private Button _goToTownControlButton;
        private Text _currentTownControlText;

        private Button _buyDarkOrbsButton;
        #endregion

        public override void WakeUp()
        {
            base.WakeUp();
            _mapHeadingText = transform.Find("MapHeadingText").GetComponent<Text>();
            _currentTownControlText = transform.Find("CurrentTownText").GetComponent<Text>();
            _currentIndicator = GameObject.Find("_Map").transform.Find("MapCurrentIndicator").gameObject;
            _selectionIndicator = GameObject.Find("_Map").transform.Find("MapSelectedIndicator").gameObject;

            _goToTownButton = transform.Find("GoToTownButton").GetComponent<Button>();
            _goToTownControlButton = transform.Find("ControlsPanel").Find("GoToTownButton").GetComponent<Button>();
            _travelToTownButton = transform.Find("TravelToTownButton").GetComponent<Button>();
            _travelToDungeonButton = transform.Find("TravelToDungeonButton").GetComponent<Button>();
            _buyDarkOrbsButton = transform.Find("BuyDarkOrbsButton").GetComponent<Button>();

            // Both travel buttons start hidden and appear only once OnMapNodeSelected accepts a
            // node.
            _travelToTownButton.gameObject.SetActive(false);
            _travelToDungeonButton.gameObject.SetActive(false);

            _goToTownButton.onClick.AddOnlyListener(OnGoBackToTownClicked);
            _goToTownControlButton.onClick.AddOnlyListener(OnGoBackToTownClicked);
            _travelToTownButton.onClick.AddOnlyListener(OnTravelToTownClicked);
            _travelToDungeonButton.onClick.AddOnlyListener(OnTravelToDungeonClicked);
            _buyDarkOrbsButton.onClick.AddOnlyListener(OnBuyDarkOrbsClicked);
        }

        public override void Show()
        {
            base.Show();
            // Controllers are looked up here rather than in WakeUp, so the click handlers and
            // Update need Show to have run at least once.
            _mapController = Get<MapController>();
            _gameController = Get<GameController>();
            _uiController = Get<UiController>();
            _travelController = Get<TravelController>();
            _notificationController = Get<NotificationController>();
            MapDefinition map = _mapController.CurrentMap;

            // First throws if no town in the current map has the player's CurrentTown id.
            _currentTown = map.Towns.First(x => x.Id == _gameController.Player.CurrentTown);

            // Town coordinates are halved and shifted by a quarter unit for the camera: a town at
            // (4, 2) puts the camera at CameraPos + (2.25, 1.25, 0).
            Camera.main.transform.position = CameraPos + new Vector3(_currentTown.PosX / 2f + (1f / 4f), _currentTown.PosY / 2f + (1f / 4f), 0);

            CameraDragInput.enabled = true;
            CameraDragInput.StartRestricting();

            _mapHeadingText.text = _mapController.CurrentMap.MapName;

            _selectionIndicator.gameObject.SetActive(false);
            // The indicator takes the raw town coordinates as its local position and keeps its own
            // z, so its depth in the map does not change.
            _currentIndicator.transform.localPosition = new Vector3(_currentTown.PosX, _currentTown.PosY, _currentIndicator.transform.localPosition.z);

            _travelToDungeonButton.gameObject.SetActive(false);
            _travelToTownButton.gameObject.SetActive(false);

            _mapController.HighlightLinesOfLocation(_gameController.Player.CurrentTown);

            _currentTownControlText.text = $"You are in:\n{_currentTown.Name}";

            _mapController.HighlightVisitedDungeons();

            // Update the darkOrb count
            _buyDarkOrbsButton.transform.Find("Text").GetComponent<Text>().text = $"{_gameController.Player.Inventory.Count(x => x.Id == "DarkOrb")} (+ADD)";
        }

        /// <summary>
        /// Accepts a town only if it neighbours the current town, and a dungeon only if the current
        /// town lists it. Clicking the current town or an unreachable node returns before anything
        /// changes, so the previous selection and buttons stay as they were.
        /// </summary>
        public void OnMapNodeSelected(MapNode mapNode)
        {
            if (mapNode.Id == _currentTown.Id) return;
            if (mapNode.Type == MapNodeType.Town)
            {
                if (!_currentTown.NeighbourTowns.Contains(mapNode.Id)) return;
                _travelToDungeonButton.gameObject.SetActive(false);
                _travelToTownButton.gameObject.SetActive(true);
            }
            else
            {
                if (!_currentTown.Dungeons.Contains(mapNode.Id)) return;
                _travelToDungeonButton.gameObject.SetActive(true);
                _travelToTownButton.gameObject.SetActive(false);
            }
            _selectedNode = mapNode;

            _selectionIndicator.gameObject.SetActive(true);
            // Copies the node's local x and y but keeps the indicator's own z.
            _selectionIndicator.transform.localPosition = new Vector3(_selectedNode.transform.localPosition.x, _selectedNode.transform.localPosition.y, _selectionIndicator.transform.localPosition.z);

            _mapController.HighlightLinesBetweenLocations(_currentTown.Id, mapNode.Id);
        }

        public void OnGoBackToTownClicked()
        {
            _uiController.Show("TownPanel");
        }

        public void OnTravelToTownClicked()
        {
            // Both lookups throw if no town has that id; this handler is bound to the button that
            // OnMapNodeSelected shows only for town nodes.
            TownDefinition travellingTo = _mapController.CurrentMap.Towns.First(x => x.Id == _selectedNode.Id);
            TownDefinition departingFrom = _mapController.CurrentMap.Towns.First(x => x.Id == _gameController.Player.CurrentTown);

            // The level check comes first: a town with LevelRestriction 5 and a level 4 hero shows
            // the notice and returns before the dungeon check.
            if (travellingTo.LevelRestriction > _gameController.Player.Hero.Level)
            {
                _notificationController.Show($"The path in front of me looks tough. I should get stronger before I move any further. (Reach level {travellingTo.LevelRestriction} to travel to this town.)");
                return;
            }

            // A null or empty DungeonRestriction means no dungeon guards the town; otherwise the
            // named dungeon must be among the player's completed dungeons.
            if (!string.IsNullOrEmpty(travellingTo.DungeonRestriction) && !_gameController.Player.CompletedDungeons.Contains(travellingTo.DungeonRestriction))
            {
                DungeonDefinition dungeonGuarding = _mapController.CurrentMap.Dungeons.First(x => x.Id == travellingTo.DungeonRestriction);
                _notificationController.Show($"The path to the town is infested with harmful beings pouring from a nearby location. I should not move further before the source is cleared. (Defeat the enemies in \"{dungeonGuarding.Name}\" to travel to this town.)");
                return;
            }

            _travelController.ProcessTravel(departingFrom, travellingTo);
        }

        public void OnTravelToDungeonClicked()
        {
            DungeonDefinition nodeSelectedDungeon = _mapController.CurrentMap.Dungeons.First(x => x.Id == _selectedNode.Id);
            _travelController.ProcessTravel(nodeSelectedDungeon);
        }

        public void OnBuyDarkOrbsClicked()
        {
            _uiController.Show("StorePanel", "MapPanel");
        }

        /// <summary>
        /// Escaping from the map quits the application after the base escape handling.
        /// </summary>
        public override void Escape()
        {
            base.Escape();
            Application.Quit();
        }

        /// <summary>
        /// The buttons are repositioned every frame because camera dragging moves where map points
        /// fall on screen.
        /// </summary>
        private void Update()
        {
            if (!Showing) return;

            // The go-to-town button sits half a unit above the point the camera centres on for the
            // town (3/4 instead of 1/4 in y).
            _goToTownButton.GetComponent<RectTransform>().anchoredPosition = CanvasHelper.GetScreenPosition(CameraPos + new Vector3(_currentTown.PosX / 2f + (1f / 4f), _currentTown.PosY / 2f + (3f / 4f), 0)
                , GameObject.Find("Canvas").GetComponent<Canvas>()
                , Camera.main);

            // Each travel button follows the selected node's world position only while it is
            // visible and its type matches the node.
            if (_selectedNode != null
                && _selectedNode.Type == MapNodeType.Town
                && _travelToTownButton.gameObject.activeSelf)
            {
                _travelToTownButton.GetComponent<RectTransform>().anchoredPosition = CanvasHelper.GetScreenPosition(new Vector3(_selectedNode.transform.position.x + (1f / 4f), _selectedNode.transform.position.y + (3f / 4f), 0)
                    , GameObject.Find("Canvas").GetComponent<Canvas>()
                    , Camera.main);
            }

            if (_selectedNode != null
                && _selectedNode.Type == MapNodeType.Dungeon
                && _travelToDungeonButton.gameObject.activeSelf)
            {
                _travelToDungeonButton.GetComponent<RectTransform>().anchoredPosition = CanvasHelper.GetScreenPosition(new Vector3(_selectedNode.transform.position.x + (1f / 4f), _selectedNode.transform.position.y + (3f / 4f), 0)
                    , GameObject.Find("Canvas").GetComponent<Canvas>()
                    , Camera.main);
            }
        }
    }
}
