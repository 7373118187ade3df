/*
 * Buys Dark Orbs in the store. With Store.Paid unset, the purchase fails with a note and the count
 * stays at 3. With it set, one purchase brings the count to 8, which shows in the store and on the
 * map button after going back.
 */
using UnityEngine.Purchasing;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class StoreTests : GameTest
    {
        [Fact]
        public void StoreBuysThroughTheBillingStandInAndBackReturnsToTheMap()
        {
            NewGame();
            Run("click Canvas/MapPanel/BuyDarkOrbsButton");
            Assert.True(Active("Canvas/StorePanel"));
            Assert.Equal("Dark Orbs: 3", Text("Canvas/StorePanel/TopPanel/DarkOrbCountText"));

            // Store.Paid has not been set yet, so this purchase does not complete and no orbs are
            // added.
            Run("click Canvas/StorePanel/OfferPanel/BuyButton");
            Assert.Equal("The purchase was not completed. No Dark Orbs were added.", Text(Note + "Text"));
            Assert.Equal(3, Orbs());
            Run(Ok);

            Store.Paid = true;
            Run("click Canvas/StorePanel/OfferPanel/BuyButton");
            // 3 + 5 = 8, so one offer adds five orbs.
            Assert.Equal(8, Orbs());
            Assert.Equal("Dark Orbs: 8", Text("Canvas/StorePanel/TopPanel/DarkOrbCountText"));

            Run("click Canvas/StorePanel/BottomPanel/BackButton");
            Assert.True(Active("Canvas/MapPanel"));
            Assert.Equal("8 (+ADD)", Text("Canvas/MapPanel/BuyDarkOrbsButton/Text"));
        }
    }
}
