/*
 * Fills a skill slot. SetSkill looks up the image, label and Button1 children and shows the
 * skill's name and sprite. It also passes the skill and its user to a TooltipTriggerUi when the
 * object has one.
 */
using Melvania.Base.Controller;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class SkillPanelUi : BaseMonoBehaviour
    {
        [HideInInspector] public Skill Skill;
        [HideInInspector] public Image Image;
        [HideInInspector] public Text Text;
        [HideInInspector] public Button Button1;
        private SpriteController _spriteController;

        public override void WakeUp()
        {
            base.WakeUp();
            // SetSkill relies on this SpriteController, so WakeUp must have run before it is
            // called.
            _spriteController = Get<SpriteController>();
        }

        public void SetSkill(Skill skill, EntityBase user)
        {
            Image = transform.Find("Bg").Find("Image").GetComponent<Image>();
            Text = transform.Find("Text").GetComponent<Text>();
            Button1 = transform.Find("Button1").GetComponent<Button>();
            Text.text = skill.Name;
            Skill = skill;
            Image.sprite = _spriteController.GetSprite(skill.Sprite);

            // The tooltip is optional, and slots without one skip this step.
            var tooltip = GetComponent<TooltipTriggerUi>();
            if (tooltip != null)
                tooltip.Set(skill, user);
        }
    }
}
