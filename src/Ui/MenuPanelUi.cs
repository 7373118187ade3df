/*
 * Runs the main menu. Show wires the start button and starts an endless coroutine that drifts the
 * main camera between three fixed points. Pressing start stops that coroutine, destroys every
 * child of Bg under _Map and opens the starter panel. The coroutine handle is kept in a field so
 * the click handler can stop that same instance.
 */
using Melvania.Base.Helper;
using Melvania.Base.Structure;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Melvania.RpgSimGame.Ui
{
    public partial class MenuPanelUi : BasePanelUi
    {
        private Button _startButton;
        private UiController _uiController;
        private int _currentIndex;
        private IEnumerator _animation;
        private List<Vector3> _camTargets;

        public override void Show()
        {
            base.Show();
            _uiController = BaseMonoBehaviour.Get<UiController>();
            _startButton = transform.Find("BottomPanel").Find("StartButton").GetComponent<Button>();
            _startButton.onClick.AddOnlyListener(OnStartClicked);

            // Each target keeps the camera's current z, so only x and y change and the camera's
            // depth stays put.
            _camTargets = new List<Vector3>
            {
            new Vector3(99.2f, 70.5f, Camera.main.transform.position.z),
            new Vector3(100.2f, 70.7f, Camera.main.transform.position.z),
            new Vector3(100.0f, 70.0f, Camera.main.transform.position.z) };

            _animation = AnimateCamera();
            StartCoroutine(_animation);
        }

        public IEnumerator AnimateCamera()
        {
            while (true)
            {
                var delta = _camTargets[_currentIndex] - Camera.main.transform.position;
                // Within 0.05 units the camera counts as arrived, and the index moves on without
                // yielding. With three targets, index 2 wraps to (2+1)%3 = 0.
                if (delta.magnitude < 0.05f)
                {
                    _currentIndex = (_currentIndex + 1) % _camTargets.Count;
                    continue;
                }
                var deltaNormal = delta.normalized;
                // The camera moves a fixed 0.004 units per frame along the direction, so a gap of
                // 1 unit takes about 250 frames.
                Camera.main.transform.position += deltaNormal * 0.004f;
                yield return new WaitForEndOfFrame();
            }
        }

        public void OnStartClicked()
        {
            StopCoroutine(_animation);
            foreach (Transform t in GameObject.Find("_Map").transform.Find("Bg"))
            {
                Destroy(t.gameObject);
            }

            _uiController.Show("StarterPanel");
        }

        public override void Escape()
        {
            base.Escape();
            Application.Quit();
        }
    }
}
