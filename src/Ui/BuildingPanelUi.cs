/*
 * Shows the interior screen of a town building: a heading, the player's credits and the one
 * sub-panel matching the building's type. Callers must pass the building id to SetBuilding before
 * Show, since Show reads CurrentBuilding to activate and initialize the matching sub-panel, and
 * Hide deactivates it again. The back button and Escape both return to the town panel through the
 * UiController fetched in SetBuilding.
 */
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Helper;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Town;
using Melvania.RpgSimGame.Ui.Building;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class BuildingPanelUi : BasePanelUi
    {
        private Button _backToTownButton;
        private Text _creditsText;
        private UiController _uiController;
        private GameController _gameController;
        private TownController _townController;
        private Text _headingText;

        public BuildingDefinition CurrentBuilding;
        public Dictionary<BuildingType, BaseBuildingPanelUi> BuildingPanels;

        public override void WakeUp()
        {
            base.WakeUp();

            _backToTownButton = transform.Find("BottomPanel").Find("BackToTownButton").GetComponent<Button>();
            _backToTownButton.onClick.AddOnlyListener(OnBackToTownClicked);

            _creditsText = transform.Find("BottomPanel").Find("CreditsText").GetComponent<Text>();

            _headingText = transform.Find("TopPanel").Find("HeadingText").GetComponent<Text>();

            // One child panel per building type; the set is fixed here, so a building whose type
            // is not among these six makes the lookups in Show and Hide throw
            // KeyNotFoundException.
            BuildingPanels = new Dictionary<BuildingType, BaseBuildingPanelUi>();
            BuildingPanels.Add(BuildingType.Shop, transform.Find("ShopPanel").GetComponent<BaseBuildingPanelUi>());
            BuildingPanels.Add(BuildingType.Training, transform.Find("TrainingPanel").GetComponent<BaseBuildingPanelUi>());
            BuildingPanels.Add(BuildingType.Inn, transform.Find("InnPanel").GetComponent<BaseBuildingPanelUi>());
            BuildingPanels.Add(BuildingType.College, transform.Find("CollegePanel").GetComponent<BaseBuildingPanelUi>());
            BuildingPanels.Add(BuildingType.Library, transform.Find("LibraryPanel").GetComponent<BaseBuildingPanelUi>());
            BuildingPanels.Add(BuildingType.CommunityHall, transform.Find("CommunityHallPanel").GetComponent<BaseBuildingPanelUi>());

            // All sub-panels start hidden so that only the one chosen in Show becomes visible.
            foreach (var panel in BuildingPanels)
            {
                panel.Value.gameObject.SetActive(false);
            }
        }

        public override void Show()
        {
            base.Show();

            // Fetched here rather than in WakeUp; Refresh reads it, so Refresh must not run before
            // the first Show.
            _gameController = BaseMonoBehaviour.Get<GameController>();

            // The sub-panel is activated and then initialized with the same building, which
            // supplies its data and seed.
            BuildingPanels[CurrentBuilding.TypeVal].gameObject.SetActive(true);
            BuildingPanels[CurrentBuilding.TypeVal].Initialize(CurrentBuilding);

            _headingText.text = CurrentBuilding.Name;

            Refresh();
        }

        public override void Hide()
        {
            base.Hide();

            // Only the current building's panel is turned off, so CurrentBuilding must still be
            // the one Show used.
            BuildingPanels[CurrentBuilding.TypeVal].gameObject.SetActive(false);
        }

        public void Refresh()
        {
            // Only the credits line is updated; the heading and sub-panel are set in Show.
            _creditsText.text = "Credits: " + _gameController.Player.Credits;
        }

        public void SetBuilding(string id)
        {
            _uiController = BaseMonoBehaviour.Get<UiController>();
            _townController = BaseMonoBehaviour.Get<TownController>();

            // First throws InvalidOperationException when the current town has no building with
            // this id.
            CurrentBuilding = _townController.CurrentTown.Buildings.First(x => x.Id == id);
        }

        public void OnBackToTownClicked()
        {
            // Relies on _uiController having been set by SetBuilding.
            _uiController.Show("TownPanel", null);
        }

        public override void Escape()
        {
            base.Escape();

            // Escape returns to town just as the back button does.
            OnBackToTownClicked();
        }
    }
}
