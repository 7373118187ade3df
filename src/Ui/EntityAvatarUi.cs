/*
 * UI-canvas counterpart of the layered avatar, using Image components instead of SpriteRenderers.
 * WakeUp caches the root Image and the Body, Head, Leg, Weapon and Offhand child Images, and Set
 * assigns sprites from the sprite controller. A hero shows its avatar and one image per equipped
 * slot, while a mob shows only its avatar with all five gear images disabled.
 */
using Melvania.Base.Controller;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class EntityAvatarUi : BaseMonoBehaviour
    {
        private Image _mainSprite;

        private Image _bodySprite;
        private Image _headSprite;
        private Image _legSprite;
        private Image _weaponSprite;
        private Image _offhandSprite;

        private SpriteController _spriteController;

        public override void WakeUp()
        {
            base.WakeUp();
            _mainSprite = GetComponent<Image>();
            _bodySprite = transform.Find("Body").GetComponent<Image>();
            _headSprite = transform.Find("Head").GetComponent<Image>();
            _legSprite = transform.Find("Leg").GetComponent<Image>();
            _weaponSprite = transform.Find("Weapon").GetComponent<Image>();
            _offhandSprite = transform.Find("Offhand").GetComponent<Image>();
            _spriteController = Get<SpriteController>();
        }

        public void Set(Hero hero)
        {
            // A null main image means WakeUp has not run yet, so it is called here to let a hero
            // be set on a freshly created instance.
            if (_mainSprite == null)
                WakeUp();
            _mainSprite.sprite = _spriteController.GetSprite(hero.Avatar);

            SetSprite(_bodySprite, ItemType.BodyArmor, hero);
            SetSprite(_headSprite, ItemType.HeadArmor, hero);
            SetSprite(_legSprite, ItemType.LegArmor, hero);
            SetSprite(_weaponSprite, ItemType.Weapon, hero);
            SetSprite(_offhandSprite, ItemType.Offhand, hero);
        }

        public void Set(Mob mob)
        {
            _mainSprite.sprite = _spriteController.GetSprite(mob.Avatar);

            _bodySprite.enabled = false;
            _headSprite.enabled = false;
            _legSprite.enabled = false;
            _weaponSprite.enabled = false;
            _offhandSprite.enabled = false;
        }

        /// <summary>
        /// Looks up gear by the enum's name, such as "HeadArmor" for ItemType.HeadArmor, and
        /// disables the image when that slot is empty so no stale sprite remains.
        /// </summary>
        private void SetSprite(Image image, ItemType itemType, Hero hero)
        {
            Item item = hero.GetGear(itemType.ToString());
            if(item != null)
            {
                image.enabled = true;
                image.sprite = _spriteController.GetSprite(item.Sprite);
            }
            else
                image.enabled = false;
        }
    }
}
