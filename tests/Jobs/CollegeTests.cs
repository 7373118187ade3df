/*
 * Drives the college screen through UI clicks and checks both the panel text and the hero's Skills
 * list, which holds the equipped skills while KnownSkills holds every learned one. One hero is
 * used across two visits. The first visit unequips the starting Hip Shot. The second visit reopens
 * the building so the four added skills get rows, then equips skills until five are on.
 */
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class CollegeTests : GameTest
    {
        /// <summary>
        /// Known and Equipped are prefixes for the cloned rows. A bracketed index picks a clone,
        /// and no index picks the first, as the Punch check shows.
        /// </summary>
        private const string Known = "Canvas/BuildingPanel/CollegePanel/KnownSkillsPanel/Viewport/Content/SkillPanel(Clone)";
        private const string Equipped = "Canvas/BuildingPanel/CollegePanel/EquippedSkillsPanel/Viewport/Content/SkillPanel(Clone)";

        [Fact]
        public void CollegeListsKnownAndEquippedSkillsAndEquipsAtMostFive()
        {
            NewGame();
            OpenBuilding("Burnt College");
            // A new hero starts with Hip Shot equipped, so its button offers Unequip.
            Assert.Equal("Hip Shot", Text(Known + "[1]/Text"));
            Assert.Equal("Unequip", Text(Known + "[1]/Button1/Text"));

            Run($"click {Known}[1]/Button1");
            Assert.Equal(new[] { "Punch" }, Game.Player.Hero.Skills);
            Assert.Equal("Equip", Text(Known + "[1]/Button1/Text"));
            Run("click Canvas/BuildingPanel/CollegePanel/EquippedSkillsButton");
            Assert.Equal("Punch", Text(Equipped + "/Text"));
            Assert.False(Active(Equipped + "[1]"));

            // Four more known skills (as scrolls would teach): three fit, the sixth is refused.
            Game.Player.Hero.KnownSkills.AddRange(new[] { "DarkBall", "Uppercut", "Mend", "MeleeSlash" });
            // Leaving and reopening the building shows the known list again, now with the skills
            // added after it was first built.
            Run("click Canvas/BuildingPanel/BottomPanel/BackToTownButton");
            OpenBuilding("Burnt College");
            Run("click Canvas/BuildingPanel/CollegePanel/KnownSkillsButton");
            // Clicking rows 1 to 4 equips Hip Shot, DarkBall, Uppercut and Mend, which brings the
            // count to five with Punch. The fifth click, on MeleeSlash, is refused, so its button
            // still reads Equip.
            for (var i = 1; i <= 5; i++) Run($"click {Known}[{i}]/Button1");
            Assert.Equal(new[] { "Punch", "HipShot", "DarkBall", "Uppercut", "Mend" }, Game.Player.Hero.Skills);
            Assert.Equal("Equip", Text(Known + "[5]/Button1/Text"));
            Run("click Canvas/BuildingPanel/CollegePanel/EquippedSkillsButton");
            Assert.Equal("Mend", Text(Equipped + "[4]/Text"));
            // Equipped rows run from 0 to 4, so a row at index 5 would be a sixth skill and must
            // stay inactive.
            Assert.False(Active(Equipped + "[5]"));
        }
    }
}
