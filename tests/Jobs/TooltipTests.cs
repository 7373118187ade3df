/*
 * Checks that a second click on the same item or skill row opens a tooltip with its colored, bold
 * name and description, and that a tap on the building panel closes it. The Dark Orb in the hotel
 * inventory and Hip Shot in the college are used. The skill text comes from the skill's own
 * OnDescription for the current hero, so the test matches whatever that returns.
 */
using System.Linq;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class TooltipTests : GameTest
    {
        private const string Tooltip = "Canvas/TooltipPanel";

        [Fact]
        public void DoubleTapShowsTheItemOrSkillDescriptionAndATapElsewhereHidesIt()
        {
            NewGame();
            OpenBuilding("Half-Wrecked Hotel");
            Run("click Canvas/BuildingPanel/InnPanel/InvButton");
            const string orb = "click Canvas/BuildingPanel/InnPanel/InvPanel/Viewport/Content/ItemPanel(Clone)";
            // The first click only selects the row, and the second opens the tooltip.
            Run(orb);
            Assert.False(Active(Tooltip));
            Run(orb);
            // Item names and skill names are wrapped in different color tags.
            Assert.StartsWith("<color=#eb8ff7ff><b>Dark Orb</b></color>\n", Text(Tooltip + "/Text"));
            Run("tap Canvas/BuildingPanel");
            Assert.False(Active(Tooltip));

            Run("click Canvas/BuildingPanel/BottomPanel/BackToTownButton");
            OpenBuilding("Burnt College");
            const string hipShot = "click Canvas/BuildingPanel/CollegePanel/KnownSkillsPanel/Viewport/Content/SkillPanel(Clone)[1]";
            Run(hipShot);
            Run(hipShot);
            var skill = BaseMonoBehaviour.Get<DatabaseController>().SkillDatabase.Skills.First(x => x.Id == "HipShot");
            // Built from the database skill for the current hero, the same way the tooltip text is
            // expected to be built.
            var description = skill.OnDescription(skill, Game.Player.Hero);
            Assert.Equal($"<color=#88fcf6ff><b>Hip Shot</b></color>\n{description}", Text(Tooltip + "/Text"));
            Run("tap Canvas/BuildingPanel");
            Assert.False(Active(Tooltip));
        }
    }
}
