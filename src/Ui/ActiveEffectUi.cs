/*
 * Shows one active-effect icon. Set finds the child renderers and fills the sprite and count.
 * UpdateUi then shrinks the cooldown overlay and refreshes the count, and SetPos places the icon
 * in a grid. Set has to run before UpdateUi, because it assigns the fields that UpdateUi uses.
 */
using Melvania.Base.Controller;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Game;
using UnityEngine;
namespace Melvania.RpgSimGame.Ui {
    public class ActiveEffectUi : BaseMonoBehaviour {

        public SpriteRenderer Cd;
        public SpriteRenderer Sprite;
        public TextMesh Count;
        public SpriteRenderer Bg;
        public SpriteRenderer Highlight;

        public void Set(ActiveEffect activeEffect, SpriteController spriteController) {
            Cd = transform.Find("Cd").GetComponent<SpriteRenderer>();
            Highlight = transform.Find("Highlight").GetComponent<SpriteRenderer>();
            Sprite = transform.Find("Sprite").GetComponent<SpriteRenderer>();
            Count = transform.Find("Count").GetComponent<TextMesh>();
            Bg = GetComponent<SpriteRenderer>();

            Sprite.sprite = spriteController.GetSprite(activeEffect.Sprite);
            // A new effect starts with the cooldown overlay at full height.
            Cd.transform.localScale = new Vector3(1, 1, Cd.transform.localScale.z);
            Count.text = activeEffect.TriggerCount.ToString();
            // The count is hidden when it is exactly 1.
            Count.gameObject.SetActive(activeEffect.TriggerCount != 1);
            Highlight.gameObject.SetActive(false);
        }

        public void UpdateUi(ActiveEffect activeEffect) {
            // The overlay height is remaining divided by max cooldown: 3 of 6 gives 0.5.
            Cd.transform.localScale = new Vector3(1, activeEffect.RemainingCd / activeEffect.MaxCd, Cd.transform.localScale.z);
            Count.text = activeEffect.TriggerCount.ToString();
            Count.gameObject.SetActive(activeEffect.TriggerCount != 1);
        }

        public void SetPos(int order) {
            // Fills columns of three. order / 3 picks the column, moving left 0.31 each, and order
            // % 3 picks the row, moving down 0.31 each. Order 4 lands at (-1.11, 0).
            transform.localPosition = new Vector3(-0.80f + -0.31f * (order / 3), 0.31f + -0.31f * (order % 3), transform.localPosition.z);
        }
    }
}
