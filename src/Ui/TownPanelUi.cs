/*
 * Town screen: shows the current town's name and sends the player either to a building's panel or
 * back to the map. Selecting a building hands its Id to the BuildingPanel before showing it, so
 * that panel is already set when its Show runs. Escape does the same as the back button.
 */
using Melvania.RpgSimGame.Town;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class TownPanelUi : BasePanelUi
    {
        private Text _townNameText;
        private Button _backToMapButton;
        private UiController _uiController;

        public override void WakeUp()
        {
            base.WakeUp();
            // Get works before the UiController's own Awake has run, so the order in which the two
            // wake does not matter here.
            _uiController = Get<UiController>();
            _townNameText = transform.Find("TopPanel").Find("TownNameText").GetComponent<Text>();
            _backToMapButton = transform.Find("BottomPanel").Find("BackToMapButton").GetComponent<Button>();
            _backToMapButton.onClick.AddOnlyListener(OnBackToMapClicked);
        }

        public override void Show()
        {
            base.Show();
            // TownController.InitTown has run for the player's current town before this panel shows.
            _townNameText.text = Get<TownController>().CurrentTown.Name;
        }

        public void OnBuildingNodeSelected(BuildingNode node)
        {
            ((BuildingPanelUi) _uiController.Panels["BuildingPanel"]).SetBuilding(node.BuildingId);
            _uiController.Show("BuildingPanel");
        }

        public void OnBackToMapClicked()
        {
            _uiController.Show("MapPanel");
        }

        public override void Escape()
        {
            base.Escape();
            OnBackToMapClicked();
        }
    }
}
