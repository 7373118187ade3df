/*
 * Binds one companion to a row, showing its name and avatar and exposing two buttons for the
 * caller to wire.
 */
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    public class CompanionPanelUi : BaseMonoBehaviour
    {
        /// <summary>
        /// Public fields let whoever builds the row attach handlers to Button1 and Button2 after
        /// Set.
        /// </summary>
        [HideInInspector] public Companion Companion;
        [HideInInspector] public Text Text;
        [HideInInspector] public Button Button1;
        [HideInInspector] public Button Button2;
        [HideInInspector] public EntityAvatarUi EntityAvatarUi;
        
        public void Set(Companion companion)
        {
            // Child lookups run on every Set, so these fields stay empty until Set has been called
            // once.
            EntityAvatarUi = transform.Find("Bg").Find("EntityAvatarUi").GetComponent<EntityAvatarUi>();
            Text = transform.Find("Text").GetComponent<Text>();
            Button1 = transform.Find("Button1").GetComponent<Button>();
            Button2 = transform.Find("Button2").GetComponent<Button>();

            Text.text = companion.EntityName;
            
            Companion = companion;

            EntityAvatarUi.Set(companion);
        }
    }
}
