/*
 * Checks the town travel time and the dungeon crawl time on hand-built definitions, with no game
 * scene. Each time grows with dungeon level, is rounded up to whole seconds and capped. It drops
 * to a fifth when the player has already visited the town or completed the dungeon.
 */
using System.Collections.Generic;
using System.Linq;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Map;
using Xunit;

namespace Melvania.Tests.Rules
{
    using Player = Melvania.RpgSimGame.Entity.Player;

    public class DurationTests
    {
        /// <summary>
        /// Results are rounded up: 147.4 gives 148 and the visited 29.5 gives 30. For levels 40 and
        /// 50 the growth would far pass 5400 seconds, so 5400 is the ceiling the rows show.
        /// </summary>
        [Theory]
        [InlineData(new[] { 4, 6, 7 }, false, 148)] // integer average 5: 80 × 1.13^5 = 147.4
        [InlineData(new[] { 4, 6, 7 }, true, 30)] // visited: a fifth, 29.5
        [InlineData(new[] { 40, 50 }, false, 5400)]
        [InlineData(new[] { 40, 50 }, true, 1080)] // clamped first, then a fifth
        public void TravelTimeGrowsWithTheTownsDungeonLevels(int[] levels, bool visited, int seconds)
        {
            // Ids D0, D1, … are made from the index so the town can list its dungeons by id and
            // the duration can find their levels in the map.
            var map = new MapDefinition { Dungeons = levels.Select((x, i) => new DungeonDefinition { Id = "D" + i, Level = x }).ToList() };
            var town = new TownDefinition { Id = "Town", Dungeons = map.Dungeons.Select(x => x.Id).ToList() };
            // A town counts as visited when its id is in TraveledTowns.
            var player = new Player { TraveledTowns = visited ? new List<string> { "Town" } : new List<string>() };
            Assert.Equal(seconds, town.TravelDurationTo(player, map));
        }

        /// <summary>
        /// Crawl times round up as well: 141.97 gives 142, and a fifth of it, 28.39, gives 29.
        /// Level 60 hits the 1800-second cap, and 360 is a fifth of that.
        /// </summary>
        [Theory]
        [InlineData(10, false, 142)] // 50 × 1.11^10 = 141.97
        [InlineData(10, true, 29)]
        [InlineData(60, false, 1800)]
        [InlineData(60, true, 360)]
        public void CrawlTimeGrowsWithTheDungeonLevel(int level, bool completed, int seconds)
        {
            var dungeon = new DungeonDefinition { Id = "D", Level = level };
            var player = new Player { CompletedDungeons = completed ? new List<string> { "D" } : new List<string>() };
            Assert.Equal(seconds, dungeon.GetCrawlDuration(player));
        }
    }
}
