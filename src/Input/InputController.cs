/*
 * Reads input each frame. A left click first hides the tooltip. If the pointer is not over a UI
 * element, it hit-tests the point under the cursor and sends tagged map or building nodes to the
 * map or town panel. Escape goes to the panel that UiController reports as current.
 */
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Town;
using Melvania.RpgSimGame.Ui;
using UnityEngine;

namespace Melvania.RpgSimGame.Input {
    public class InputController : SingletonMonoBehaviour {
        private UiController _uiController;

        /// <summary>
        /// Escape handling stays off until this has cached UiController.
        /// </summary>
        public void Bootstrap() {
            _uiController = Get<UiController>();
        }

        private void Update() {
            if (UnityEngine.Input.GetMouseButtonDown(0)) {
                Get<TooltipController>().HideTooltip();

                // A click on UI stops here, so world nodes behind panels are never selected.
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
                    return;
                }

                // With a zero direction the raycast only tests colliders at the cursor's world
                // point.
                RaycastHit2D raycastHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(UnityEngine.Input.mousePosition), Vector2.zero);
                if (raycastHit.collider != null) {
                    // The handler is looked up by key in Panels, so a "MapPanel" of type
                    // MapPanelUi must be registered.
                    if (raycastHit.collider.tag == "MapNode") {
                        (Get<UiController>().Panels["MapPanel"] as MapPanelUi).OnMapNodeSelected(raycastHit.collider.GetComponent<MapNode>());
                    }
                    // Building clicks need a "TownPanel" of type TownPanelUi.
                    if (raycastHit.collider.tag == "BuildingNode") {
                        (Get<UiController>().Panels["TownPanel"] as TownPanelUi).OnBuildingNodeSelected(raycastHit.collider.GetComponent<BuildingNode>());
                    }
                }
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.Escape)) {
                if (_uiController != null) {
                    _uiController.Panels[_uiController.Current].Escape();
                }
            }
        }
    }
}
