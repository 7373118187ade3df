using Melvania.RpgSimGame.Game;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class NewGameTests : GameTest
    {
        [Fact]
        public void NewGameShowsTheMapOnTheStartingTownAndSaves()
        {
            NewGame();

            Assert.True(Active("Canvas/MapPanel"));
            Assert.Equal("Haven", Game.Player.CurrentTown);
            Assert.NotNull(BaseLoad());
        }

        private static object BaseLoad() => Melvania.Base.Structure.BaseMonoBehaviour.Get<SaveController>().Load();
    }
}
