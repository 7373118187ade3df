/*
 * Turns two clicks within half a second into a tooltip for whichever item or skill was last set,
 * building the item text from its rarity colour, modifiers, requirements, cost and flavour text.
 * Each Set clears the other target, so at most one is shown. The text is handed to
 * TooltipController, which also does the hiding.
 */
using System.Text;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Melvania.RpgSimGame.Ui
{
    /// <summary>
    /// A double tap on the object shows the tooltip of the item or skill it was set to.
    /// </summary>
    public class TooltipTriggerUi : BaseMonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// A gap of exactly 0.5 seconds still counts as a double tap; only a larger gap restarts
        /// the pair.
        /// </summary>
        private const float DoubleTapTime = 0.5f;

        private Item _item;
        private Skill _skill;
        private EntityBase _user;
        /// <summary>
        /// Negative infinity makes the first tap always start a new pair.
        /// </summary>
        private float _lastClickTime = float.NegativeInfinity;

        /// <summary>
        /// The only overload with one argument, so Set(null) empties the trigger.
        /// </summary>
        public void Set(Item item, EntityBase user = null)
        {
            _item = item;
            _skill = null;
            _user = user;
        }

        public void Set(Skill skill, EntityBase user)
        {
            _item = null;
            _skill = skill;
            _user = user;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Taps at 10.0 and 10.4 seconds show the tooltip (gap 0.4); taps at 10.0 and 10.7 only
            // restart the pair.
            if (Time.time - _lastClickTime > DoubleTapTime)
            {
                _lastClickTime = Time.time;
                return;
            }

            // A third tap starts a new double tap.
            _lastClickTime = float.NegativeInfinity;
            if (_item != null)
                Get<TooltipController>().ShowTooltip(ItemText());
            else if (_skill != null)
                Get<TooltipController>().ShowTooltip($"<color={GameConfig.SkillHeadingColor}><b>{_skill.Name}</b></color>\n{_skill.OnDescription(_skill, _user)}");
        }

        private string ItemText()
        {
            var text = new StringBuilder();
            text.AppendLine($"<color={GameConfig.ColorForRarity(_item.RarityVal)}><b>{_item.Name}</b></color>");
            text.AppendLine($"{_item.Rarity} {_item.Type}, level {_item.Level}");
            foreach (AttrMod mod in _item.AttrMods)
            {
                float value = mod.GetEffectiveValue();
                // A Percent mod of 0.15 prints as "+15%"; a Direct mod of 4 prints as "+4"; the
                // format drops trailing zeros and gives zero as "+0".
                text.AppendLine(mod.Type == AttrModType.Percent
                    ? $"{mod.TargetAttr} {value * 100:+0.##;-0.##}%"
                    : $"{mod.TargetAttr} {value:+0.##;-0.##}");
            }

            // Unmet requirements are marked only for a hero, the one AttrReq.Check takes.
            Hero hero = _user as Hero;
            foreach (AttrReq req in _item.AttrReqs)
            {
                string line = $"Requires {req.AttrName} {req.MinValue:0.##}";
                text.AppendLine(hero != null && !req.Check(hero) ? $"<color=red>{line}</color>" : line);
            }

            text.AppendLine($"Cost: {_item.Attrs.GetValInt("Cost")}");
            if (!string.IsNullOrEmpty(_item.FlavorText))
                text.Append($"<i>{_item.FlavorText}</i>");
            // TrimEnd drops the newline left by the last AppendLine when there is no flavour text.
            return text.ToString().TrimEnd();
        }
    }
}
