using System.Collections.Generic;
using Melvania.Base.Structure;
using UnityEngine;

namespace Melvania.RpgSimGame.Ui
{
    /// <summary>
    /// Shows one panel of the Canvas at a time, by its object name.
    /// </summary>
    public class UiController : SingletonMonoBehaviour
    {
        public Dictionary<string, BasePanelUi> Panels;
        public string Current;
        /// <summary>
        /// The panel the shown one goes back to, when Show was given one (e.g. the Store).
        /// </summary>
        public string ReturnPanel;

        public override void WakeUp()
        {
            base.WakeUp();
            Panels = new Dictionary<string, BasePanelUi>();
            foreach (Transform child in GameObject.Find("Canvas").transform)
            {
                if (!child.gameObject.TryGetComponent(out BasePanelUi panel)) continue;
                Panels.Add(child.name, panel);
                // Panels start hidden; Show turns on one at a time.
                child.gameObject.SetActive(false);
            }
        }

        public void Show(string panelName, string returnPanel = null)
        {
            if (Current != null)
            {
                Panels[Current].Hide();
                Panels[Current].gameObject.SetActive(false);
            }

            Current = panelName;
            ReturnPanel = returnPanel;
            // Activated before Show, so a panel shown for the first time has woken up first.
            Panels[panelName].gameObject.SetActive(true);
            Panels[panelName].Show();
        }
    }
}
