/*
 * Appends combat log lines to the Text on its "Text" child, using rich-text color tags for skill
 * names and item rarities. Lines accumulate until ResetText empties the text.
 */
using System.Collections.Generic;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class CombatFeedUi : BaseMonoBehaviour
    {
        public void AddSkillUse(EntityBase user, Skill skill, List<EntityBase> targets)
        {
            Text text = transform.Find("Text").GetComponent<Text>();

            string combatFeedLine;

            // A null skill is logged as the user doing nothing.
            if (skill == null)
            {
                combatFeedLine = user.StageName + " did nothing.";
            }
            else
            {
                combatFeedLine = (
                    user.StageName
                    + " used <color=" + GameConfig.SkillHeadingColor + ">" + skill.Name
                    + "</color>."
                );
            }

            text.text += combatFeedLine + "\n";
        }

        public void AddLoot(EntityBase entity, List<Item> droppedItems)
        {
            Text text = transform.Find("Text").GetComponent<Text>();

            string combatFeed = "Looted corpse of " + entity.StageName + ": ";

            // Each item becomes its rarity-colored name followed by ", ".
            droppedItems.ForEach(x => {
                combatFeed += (
                    "<color=" + GameConfig.ColorForRarity(x.RarityVal) + ">" + x.Name + "</color>, "
                );
            });

            // Strips the trailing ", " after the last item before the closing period; with an
            // empty list the space after the colon goes too, giving "Looted corpse of X:.".
            combatFeed = combatFeed.TrimEnd(',', ' ');
            combatFeed += ".";

            text.text += combatFeed + "\n";
        }

        public void ResetText()
        {
            Text text = transform.Find("Text").GetComponent<Text>();
            text.text = string.Empty;
        }
    }
}
