/*
 * Tests levelling from xp for heroes and companions: several levels can come from one gain, each
 * giving a training point. A companion's stats rise along a fixed cycle, and its gear mods scale
 * with its level.
 */
using System.Collections.Generic;
using System.Linq;
using Melvania.RpgSimGame.Entity;
using Xunit;

namespace Melvania.Tests.Rules
{
    public class LevelTests
    {
        [Fact]
        public void XpCanRaiseSeveralLevelsAtOnceWithATrainingPointEach()
        {
            var player = Make.PlayerWith(0);
            // Starting at level 6 makes the next two thresholds 177 and 194.
            player.Hero.AdjustToLevel(6);
            // Level 6 needs 177 and level 7 needs 194: 100 × 1.1^level, truncated.
            Assert.Equal(2, player.GainXp(177 + 194 + 5));
            Assert.Equal(8, player.Hero.Level);
            // The 5 xp beyond both thresholds carries over into level 8.
            Assert.Equal(5, player.Hero.Xp);
            Assert.Equal(2, player.TrainPoints);
            // Level 8 needs 214, from 100 × 1.1^8 = 214.36, truncated.
            Assert.Equal(214, player.Hero.NextLevelReqXp);
            // Every attr mod is moved to the new level, so level-scaled gear follows the hero.
            Assert.All(player.Hero.Attrs.SelectMany(x => x.Mods), x => Assert.Equal(8, x.Level));
        }

        [Fact]
        public void SetLevelRaisesOneStatPerLevelInTheProgressCycleAndLevelsTheGear()
        {
            // Milo: Strength 3, Vitality 3, Dexterity 2; the cycle is Strength, Vitality, Dexterity, Strength.
            var milo = Make.Companion("CMilo", 5);
            Assert.Equal(new Dictionary<string, int> { { "Strength", 6 }, { "Vitality", 4 }, { "Dexterity", 3 }, { "Intelligence", 1 } }, milo.Stats);
            Assert.Equal(5, milo.Level);
            // Strength × 2, plus the crowbar's 4 + 0.5 per level.
            Assert.Equal(12 + 4 + 2.5f, milo.Attrs.GetVal("PhysicalMod"), 4);
            Assert.Equal(45 + 4 * 5, milo.Attrs.GetVal("Health"), 4);
        }

        [Fact]
        public void CompanionXpContinuesTheStatCycleFromTheOldLevel()
        {
            var milo = Make.Companion("CMilo", 3);
            // From level 3 the thresholds are 133 (from 133.1) and 146 (from 146.41), so exactly
            // 279 xp makes two levels.
            Assert.Equal(2, milo.GainXp(133 + 146));
            var fresh = Make.Companion("CMilo", 5);
            // Levelling through xp gives the same stats and attrs as a companion made at level 5,
            // so the stat cycle continues where level 3 left off instead of starting over.
            Assert.Equal(fresh.Stats, milo.Stats);
            Assert.Equal(fresh.Attrs.GetVal("PhysicalMod"), milo.Attrs.GetVal("PhysicalMod"), 4);
        }
    }
}
