/*
 * End screen panel whose one action sends the player back to the map: each Show looks up the UI
 * controller and the nested back button, then binds the click handler.
 */
using Melvania.Base.Helper;
using Melvania.Base.Structure;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class EndPanelUi : BasePanelUi
    {
        private Button _backToMapButton;

        private UiController _uiController;

        public override void Show()
        {
            base.Show();
            _uiController = Get<UiController>();
            _backToMapButton = transform.Find("MiddlePanel").Find("Viewport").Find("Content").Find("BackToMapButton").GetComponent<Button>();
            _backToMapButton.onClick.AddOnlyListener(OnBackToMapClicked);
        }

        /// <summary>
        /// Depends on Show having run, since _uiController is only assigned there.
        /// </summary>
        public void OnBackToMapClicked()
        {
            _uiController.Show("MapPanel");
        }
    }
}
