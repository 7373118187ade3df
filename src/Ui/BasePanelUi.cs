/*
 * Base for UI panels. Show moves the main camera to the panel's CameraPos, turns off camera
 * dragging and sets Showing. Hide only clears Showing and does not turn dragging back on. Escape
 * does nothing unless a panel overrides it.
 */
using Melvania.Base.Component;
using Melvania.Base.Structure;
using UnityEngine;

namespace Melvania.RpgSimGame.Ui {
    public partial class BasePanelUi : BaseMonoBehaviour {

        #region Variables
        public CameraDragInput CameraDragInput;
        public bool Showing = false;
        public Vector3 CameraPos;
        #endregion

        public virtual void Show() {
            Camera.main.transform.position = CameraPos;
            // The main camera must have a CameraDragInput component.
            CameraDragInput = Camera.main.GetComponent<CameraDragInput>();
            CameraDragInput.enabled = false;
            Showing = true;
        }

        public virtual void Hide() {
            Showing = false;
        }

        public virtual void Escape() {
            
        }

    }
}
