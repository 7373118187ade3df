/*
 * One item entry in a list. SetItem looks up the child Image, Text, Button1, Bg and CountText,
 * shows the item's name, icon and rarity colour, and passes the item and its user to a tooltip
 * trigger if one is attached. IncrementCount lets repeated copies of an item share a single entry
 * that shows a stack count.
 */
using Melvania.Base.Controller;
using Melvania.Base.Helper;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class ItemPanelUi : BaseMonoBehaviour
    {
        [HideInInspector] public Item Item;
        [HideInInspector] public EntityBase User;

        [HideInInspector] public Image Image;
        [HideInInspector] public Text Text;
        [HideInInspector] public Button Button1;
        [HideInInspector] public Image Bg;
        [HideInInspector] public Text CountText;

        private SpriteController _spriteController;

        private int _count;

        public override void WakeUp()
        {
            base.WakeUp();
            _spriteController = Get<SpriteController>();
        }

        public void SetItem(Item item, EntityBase user)
        {
            Image = transform.Find("Bg").Find("Image").GetComponent<Image>();
            Text = transform.Find("Text").GetComponent<Text>();
            Button1 = transform.Find("Button1").GetComponent<Button>();
            Bg = transform.Find("Bg").GetComponent<Image>();
            CountText = transform.Find("Bg").Find("CountText").GetComponent<Text>();

            // A fresh entry stands for one item, so the count label stays hidden until a second
            // copy is added.
            _count = 1;

            CountText.gameObject.SetActive(false);

            Text.text = item.Name;
            Item = item;
            User = user;
            Image.sprite = _spriteController.GetSprite(item.SpritePre);

            // The first character of the rarity colour string is dropped before it is converted to
            // the background colour.
            Bg.color = HexToColor.Convert(GameConfig.ColorForRarity(item.RarityVal).Substring(1));

            TooltipTriggerUi tooltipTriggerUi = GetComponent<TooltipTriggerUi>();
            if (tooltipTriggerUi != null)
                tooltipTriggerUi.Set(item, user);
        }

        /// <summary>
        /// Needs SetItem first, because that is where CountText is assigned; after SetItem the
        /// count is 1, and one call shows "2".
        /// </summary>
        public void IncrementCount()
        {
            _count++;
            CountText.text = _count.ToString();
            CountText.gameObject.SetActive(true);
        }
    }
}
