/*
 * Presses Escape on each screen and checks where it leads. On the menu, the map and the result
 * panel it requests a quit. In a building it goes back to the town, from the town and the store it
 * goes to the map, and during the dungeon replay it jumps to the result.
 */
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class EscapeTests : GameTest
    {
        [Fact]
        public void EscapeQuitsOnMenuMapAndResultGoesBackFromBuildingAndStoreAndSkipsTheDungeon()
        {
            Until("Canvas/MenuPanel");
            AssertEscapeQuits();
            NewGame();
            AssertEscapeQuits();

            OpenBuilding("Scrap Merchant");
            Run("key Escape");
            Assert.True(Active("Canvas/TownPanel"));
            Run("key Escape");
            Assert.True(Active("Canvas/MapPanel"));

            Run("click Canvas/MapPanel/BuyDarkOrbsButton");
            Run("key Escape");
            Assert.True(Active("Canvas/MapPanel"));

            StartScavenge("Sewers");
            Run("key Escape");
            Assert.True(Active("Canvas/ResultPanel"));
            AssertEscapeQuits();
        }

        /// <summary>
        /// Checks the quit flag and then clears it, so the next check starts from false and cannot
        /// pass on an earlier press.
        /// </summary>
        private static void AssertEscapeQuits()
        {
            Run("key Escape");
            Assert.True(UnityEngine.Host.QuitRequested);
            UnityEngine.Host.QuitRequested = false;
        }
    }
}
