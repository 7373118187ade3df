/*
 * Sets up a hero who stands in Duskhold with the earlier dungeons cleared and all four stats at
 * 1000. It saves, restarts the scene from that save, and clears Bottomless Pit. After that run,
 * the result panel's back button leads to the end panel instead of the town, and the end panel's
 * button returns to the map.
 */
using Melvania.Player;
using UnityEngine;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class EndTests : GameTest
    {
        [Fact]
        public void SuccessfulEndDungeonLeadsFromTheResultToTheEndPanelAndBackToTheMap()
        {
            NewGame();
            // A hero who has come all the way to Duskhold, strong enough for the Darklord; then a restart.
            var player = Game.Player;
            player.CurrentTown = "Duskhold";
            player.TraveledTowns.AddRange(new[] { "Grimwater", "Duskhold" });
            player.CompletedDungeons.AddRange(new[] { "RatNest", "BaronsTower", "ClawSwamp" });
            foreach (var stat in new[] { "Strength", "Vitality", "Dexterity", "Intelligence" }) player.Hero.Stats[stat] = 1000;
            player.Hero.ApplyStats();
            // SaveGame must come before LoadScene, since the reloaded scene is expected to open on
            // the map with this hero.
            Game.SaveGame();
            Host.LoadScene(SceneBuilder.Build);
            Until("Canvas/MapPanel");

            StartScavenge("Bottomless Pit");
            // Skip ends the replay at once, so the result panel appears without waiting.
            Run("click Canvas/DungeonPanel/BottomPanel/SkipButton");
            Assert.Equal("Scavenge Successful!", Text("Canvas/ResultPanel/TopPanel/ResultHeadingText"));
            Run("click Canvas/ResultPanel/BottomPanel/BackToTownButton");
            Assert.True(Active("Canvas/EndPanel"));
            // No notification may be left over the end panel.
            Assert.False(Active("Canvas/NotificationPanel"));
            Assert.Contains("BottomlessPit", Game.Player.CompletedDungeons);

            Run("click Canvas/EndPanel/MiddlePanel/Viewport/Content/BackToMapButton");
            Assert.True(Active("Canvas/MapPanel"));
        }
    }
}
