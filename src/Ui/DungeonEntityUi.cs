/*
 * Ties an entity to its dungeon sprite and sizes its health, power and speed bars by scaling each
 * bar's x axis. Set must run first: it caches the bar renderers, finds the entity's cooldown entry
 * on the dungeon timeline and draws the bars once. UpdateBars redraws health and power, while
 * UpdateForFrame redraws only the speed bar from the cooldown entry.
 */
using System.Linq;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using UnityEngine;

namespace Melvania.RpgSimGame.Ui
{
    public class DungeonEntityUi
    {
        public GameObject Obj;
        public SpriteRenderer HealthBar;
        public SpriteRenderer PowerBar;
        public SpriteRenderer SpeedBar;
        public EntityBase Entity;
        public EntityCd EntityCd;
        public int HealthLastVal;

        public void Set(GameObject obj, EntityBase entity)
        {
            Obj = obj;
            HealthBar = obj.transform.Find("HealthBar").Find("Bar").GetComponent<SpriteRenderer>();
            PowerBar = obj.transform.Find("PowerBar").Find("Bar").GetComponent<SpriteRenderer>();
            SpeedBar = obj.transform.Find("SpeedBar").Find("Bar").GetComponent<SpriteRenderer>();
            
            Entity = entity;
            // Null when the entity has no cooldown entry on the timeline; UpdateForFrame then
            // shows an empty speed bar.
            EntityCd = BaseMonoBehaviour.Get<DungeonController>().Timeline.EntityCds.FirstOrDefault(x => x.Entity == Entity);

            UpdateBars();
        }

        public void UpdateBars()
        {
            // Width is current over maximum health, floored at 0 so negative health never flips
            // the sprite; for example 30 of 120 gives 0.25. There is no upper cap, so health above
            // the maximum stretches the bar past full.
            HealthBar.transform.localScale = new Vector3(
                Mathf.Max((float)Entity.CurrentHealth / Entity.Attrs.GetValInt("Health"), 0f),
                HealthBar.transform.localScale.y,
                1
            );

            PowerBar.transform.localScale = new Vector3(
                Mathf.Max((float)Entity.CurrentPower / Entity.Attrs.GetValInt("Power"), 0f),
                HealthBar.transform.localScale.y,
                1
            );

            // Records the health value this redraw used.
            HealthLastVal = Entity.CurrentHealth;
        }

        public void UpdateForFrame()
        {
            if (EntityCd != null)
            {
                // The bar fills as the remaining cooldown falls from TimelineMax toward zero.
                SpeedBar.transform.localScale = new Vector3(
                    Mathf.Max((GameConfig.TimelineMax - EntityCd.Remaining) / GameConfig.TimelineMax, 0f),
                    HealthBar.transform.localScale.y,
                    1
                );
            }
            else
            {
                SpeedBar.transform.localScale = new Vector3(
                    0f,
                    HealthBar.transform.localScale.y,
                    1
                );
            }
        }
    }
}
