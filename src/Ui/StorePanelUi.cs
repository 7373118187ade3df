/*
 * Shows how many Dark Orbs the player holds and buys a fixed pack of them through Store.Purchase,
 * then returns to the panel the UiController recorded. WakeUp finds the child widgets and wires
 * both buttons; Show fetches the controllers and the return panel, which the click handlers use,
 * so Show has to run before Buy or Back. A paid purchase adds the orbs one by one, saves and
 * recounts; an unpaid one only shows a notification.
 */
using System.Linq;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Game;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui
{
    /// <summary>
    /// Sells one offer of Dark Orbs through the store.
    /// </summary>
    public class StorePanelUi : BasePanelUi
    {
        private const string DarkOrbsProductId = "dark_orbs_5";
        private const int DarkOrbsPerOffer = 5;

        private Text _darkOrbCountText;
        private Button _buyButton;
        private Button _backButton;
        private string _returnPanel;

        private GameController _gameController;
        private UiController _uiController;

        public override void WakeUp()
        {
            base.WakeUp();
            _darkOrbCountText = transform.Find("TopPanel").Find("DarkOrbCountText").GetComponent<Text>();
            _buyButton = transform.Find("OfferPanel").Find("BuyButton").GetComponent<Button>();
            _buyButton.transform.Find("Text").GetComponent<Text>().text = $"Buy {DarkOrbsPerOffer} Dark Orbs";
            _buyButton.onClick.AddOnlyListener(OnBuyClicked);
            _backButton = transform.Find("BottomPanel").Find("BackButton").GetComponent<Button>();
            _backButton.onClick.AddOnlyListener(OnBackClicked);
        }

        public override void Show()
        {
            base.Show();
            _gameController = Get<GameController>();
            _uiController = Get<UiController>();
            // With no return panel given to UiController.Show, Back goes to the map.
            _returnPanel = _uiController.ReturnPanel ?? "MapPanel";
            Refresh();
        }

        private void Refresh()
        {
            _darkOrbCountText.text = $"Dark Orbs: {_gameController.Player.Inventory.Count(x => x.Id == "DarkOrb")}";
        }

        public void OnBuyClicked()
        {
            // The inventory is only changed in OnPurchaseResult, once the store reports the
            // result.
            Store.Purchase(DarkOrbsProductId, OnPurchaseResult);
        }

        private void OnPurchaseResult(bool paid)
        {
            if (!paid)
            {
                Get<NotificationController>().Show("The purchase was not completed. No Dark Orbs were added.");
                return;
            }

            for (int i = 0; i < DarkOrbsPerOffer; i++)
            {
                _gameController.Player.Inventory.Add(Get<DatabaseController>().ItemDatabase.GetDarkOrb());
            }

            // Saved right after adding, so the bought orbs are kept with the stored game.
            _gameController.SaveGame();
            Refresh();
        }

        public void OnBackClicked()
        {
            _uiController.Show(_returnPanel);
        }

        public override void Escape()
        {
            base.Escape();
            OnBackClicked();
        }
    }
}
