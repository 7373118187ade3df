using UnityEngine;

namespace Melvania.Base.Component
{
    /// <summary>
    /// On the main camera: while enabled, dragging pans the camera against the drag.
    /// </summary>
    public class CameraDragInput : MonoBehaviour
    {
        public float RestrictDistance = 10f;

        private Vector3 _lastMousePos;
        private bool _restricting;
        private Vector3 _centre;

        /// <summary>
        /// Keeps the camera within RestrictDistance of where it is now.
        /// </summary>
        public void StartRestricting()
        {
            _restricting = true;
            _centre = transform.position;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0)) _lastMousePos = Input.mousePosition;
            if (!Input.GetMouseButton(0)) return;

            Camera cam = GetComponent<Camera>();
            Vector3 pos = transform.position + cam.ScreenToWorldPoint(_lastMousePos) - cam.ScreenToWorldPoint(Input.mousePosition);
            if (_restricting)
            {
                pos.x = Mathf.Clamp(pos.x, _centre.x - RestrictDistance, _centre.x + RestrictDistance);
                pos.y = Mathf.Clamp(pos.y, _centre.y - RestrictDistance, _centre.y + RestrictDistance);
            }

            transform.position = pos;
            _lastMousePos = Input.mousePosition;
        }
    }
}
