/*
 * Holds the single tooltip panel under the Canvas: WakeUp finds and hides it, ShowTooltip sets its
 * text and reveals it, HideTooltip hides it again. The panel and its Text child must exist under
 * Canvas when WakeUp runs.
 */
using Melvania.Base.Structure;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class TooltipController : SingletonMonoBehaviour
    {
        private GameObject _tooltipPanel;
        private Text _tooltipText;

        public override void WakeUp()
        {
            base.WakeUp();
            _tooltipPanel = GameObject.Find("Canvas").transform.Find("TooltipPanel").gameObject;
            _tooltipText = _tooltipPanel.transform.Find("Text").GetComponent<Text>();
            _tooltipPanel.SetActive(false);
        }

        public void ShowTooltip(string text)
        {
            _tooltipText.text = text;
            _tooltipPanel.SetActive(true);
        }

        public void HideTooltip()
        {
            _tooltipPanel.SetActive(false);
        }
    }
}
