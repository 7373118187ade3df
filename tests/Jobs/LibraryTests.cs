/*
 * Opens the library after a Sewers scavenge and checks its tips, the list of discovered locations,
 * and the list of monsters with their info panels. The tips text is compared across two visits, so
 * the five tips shown must stay the same when the building is reopened.
 */
using System.Linq;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class LibraryTests : GameTest
    {
        private const string Library = "Canvas/BuildingPanel/LibraryPanel/";

        [Fact]
        public void LibraryShowsFiveTipsAndTheDiscoveredLocationsAndMonstersWithInfo()
        {
            NewGame();
            Scavenge("Sewers");
            OpenBuilding("Dusty Library");
            Assert.False(Active(Library + "LocationInfoPanel") || Active(Library + "MobInfoPanel"));
            var tips = Text(Library + "TipsPanel/Viewport/Text");
            // Trailing newlines are trimmed before splitting so an empty last line is not counted.
            // Distinct means the five tip lines must all differ.
            var lines = tips.TrimEnd('\n').Split('\n');
            Assert.Equal(5, lines.Distinct().Count(x => x.StartsWith("- ")));
            Run("click Canvas/BuildingPanel/BottomPanel/BackToTownButton");
            OpenBuilding("Dusty Library");
            Assert.Equal(tips, Text(Library + "TipsPanel/Viewport/Text"));

            Run($"click {Library}LocationsButton");
            Assert.Equal("Sewers", Text(Library + "LocationsPanel/Viewport/Content/GenericPanel(Clone)/Text"));
            // Only Sewers has been discovered, so there is no second location row.
            Assert.False(Active(Library + "LocationsPanel/Viewport/Content/GenericPanel(Clone)[1]"));
            Run($"click {Library}LocationsPanel/Viewport/Content/GenericPanel(Clone)/Button1");
            // The Sewers info is its title in a size 56 tag, then its level, room count and the
            // monsters found there.
            Assert.Equal("<size=56>Sewers</size>\nLevel: 1\nRooms: 3\nMonsters: Rat, Infected Rat", Text(Library + "LocationInfoPanel/Text"));

            Run($"click {Library}MobsButton");
            Assert.Equal("Rat", Text(Library + "MobsPanel/Viewport/Content/GenericPanel(Clone)[0]/Text"));
            // Row 1 of the monster list is Infected Rat, after Rat in row 0.
            Run($"click {Library}MobsPanel/Viewport/Content/GenericPanel(Clone)[1]/Button1");
            Assert.StartsWith("<size=64>Infected Rat</size>\nHealth: ", Text(Library + "MobInfoPanel/Text"));
            Assert.True(Active(Library + "MobInfoPanel/SkillPanel1/Image"));
        }
    }
}
