/*
 * Layered world-space sprite for a hero or a mob. WakeUp caches the root SpriteRenderer and five
 * child renderers named Body, Head, Leg, Weapon and Offhand, and Set fills them through the sprite
 * controller. A hero gets its avatar plus one layer per equipped gear slot, while a mob gets only
 * its avatar with all five gear layers hidden. WakeUp must run before either Set overload, since
 * both use the cached renderers.
 */
using Melvania.Base.Controller;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using UnityEngine;

namespace Melvania.RpgSimGame.Ui
{
    public class EntityAvatar : BaseMonoBehaviour
    {
        private SpriteRenderer _mainSprite;

        private SpriteRenderer _bodySprite;
        private SpriteRenderer _headSprite;
        private SpriteRenderer _legSprite;
        private SpriteRenderer _weaponSprite;
        private SpriteRenderer _offhandSprite;

        private SpriteController _spriteController;

        public override void WakeUp()
        {
            base.WakeUp();
            _mainSprite = GetComponent<SpriteRenderer>();
            _bodySprite = transform.Find("Body").GetComponent<SpriteRenderer>();
            _headSprite = transform.Find("Head").GetComponent<SpriteRenderer>();
            _legSprite = transform.Find("Leg").GetComponent<SpriteRenderer>();
            _weaponSprite = transform.Find("Weapon").GetComponent<SpriteRenderer>();
            _offhandSprite = transform.Find("Offhand").GetComponent<SpriteRenderer>();
            _spriteController = Get<SpriteController>();
        }

        /// <summary>
        /// Each gear layer is enabled only when the hero has an item in the matching slot, so
        /// reusing the avatar for another hero also hides layers the new hero lacks.
        /// </summary>
        public void Set(Hero hero)
        {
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
        /// The enum name is the gear key, so ItemType.Weapon is looked up as "Weapon"; a null item
        /// disables the renderer instead of leaving the old sprite visible.
        /// </summary>
        private void SetSprite(SpriteRenderer spriteRenderer, ItemType itemType, Hero hero)
        {
            Item item = hero.GetGear(itemType.ToString());
            if (item != null)
            {
                spriteRenderer.enabled = true;
                spriteRenderer.sprite = _spriteController.GetSprite(item.Sprite);
            }
            else
                spriteRenderer.enabled = false;
        }
    }
}
