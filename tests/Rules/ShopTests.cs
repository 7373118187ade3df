/*
 * Checks the shop's sell price: a tenth of the cost rounded down, so 155 gives 15.
 */
using Melvania.RpgSimGame.Ui.Building;
using Xunit;

namespace Melvania.Tests.Rules
{
    public class ShopTests : GameTest
    {
        [Fact]
        public void AnItemSellsForATenthOfItsCostRoundedDown()
        {
            Assert.Equal(15, Find("Canvas/BuildingPanel/ShopPanel").GetComponent<ShopPanelUi>().SellingValue(155));
        }
    }
}
