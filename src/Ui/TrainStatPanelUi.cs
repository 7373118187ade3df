using Melvania.Base.Structure;
using Melvania.RpgSimGame.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    /// <summary>
    /// One row of the training building: a stat, the hero's value of it and the training cost.
    /// </summary>
    public class TrainStatPanelUi : BaseMonoBehaviour
    {
        [HideInInspector] public Button Button1;

        public override void WakeUp()
        {
            base.WakeUp();
            Button1 = transform.Find("Button1").GetComponent<Button>();
        }

        public void SetStat(string statName, int cost)
        {
            int value = Get<GameController>().Player.Hero.Stats[statName];
            transform.Find("StatText").GetComponent<Text>().text = statName + ": " + value;
            transform.Find("CostText").GetComponent<Text>().text = "Cost: " + cost;
        }
    }
}
