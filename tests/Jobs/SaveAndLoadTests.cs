/*
 * Makes changes after a scavenge: a skill is unequipped, a companion recruited and the library
 * visited. The player is serialized to JSON before and after rebuilding the scene, so any field
 * that differs after the reload fails the string comparison. After the reload, the map panel must
 * also show Haven.
 */
using Melvania.Player;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class SaveAndLoadTests : GameTest
    {
        [Fact]
        public void ARestartBringsBackEveryChange()
        {
            NewGame();
            Scavenge("Sewers");
            OpenBuilding("Burnt College");
            Run("click Canvas/BuildingPanel/CollegePanel/KnownSkillsPanel/Viewport/Content/SkillPanel(Clone)[1]/Button1");
            Run("click Canvas/BuildingPanel/BottomPanel/BackToTownButton");
            OpenBuilding("Community Hall");
            Run("click Canvas/BuildingPanel/CommunityHallPanel/CompPanel/Viewport/Content/CompanionPanel(Clone)/Button1");
            Run("click Canvas/BuildingPanel/BottomPanel/BackToTownButton");
            OpenBuilding("Dusty Library");
            Run("click Canvas/BuildingPanel/BottomPanel/BackToTownButton");
            Run("click Canvas/TownPanel/BottomPanel/BackToMapButton");
            // The JSON of the whole player is the reference, and the reloaded player must
            // serialize to exactly the same string.
            var before = JsonConvert.SerializeObject(Game.Player);

            Host.LoadScene(SceneBuilder.Build);
            Until("Canvas/MapPanel");
            Assert.Equal(before, JsonConvert.SerializeObject(Game.Player));
            Assert.Equal("You are in:\nHaven", Text("Canvas/MapPanel/CurrentTownText"));
        }
    }
}
