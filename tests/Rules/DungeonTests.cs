/*
 * Tests the dungeon's damage rule and the rewards for a run of BaronsTower. Damage rows use bare
 * mobs from Make with just the named attrs. The reward tests go through Run, which starts a new
 * game, lets a test change the player before the dungeon is set up, and then has the controller
 * fill a fresh TravelResult for a given share of progress.
 */
using System.Linq;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using Xunit;

namespace Melvania.Tests.Rules
{
    public class DungeonTests : GameTest
    {
        /// <summary>
        /// Looked up on each use, so the controller of the current game scene is always the one
        /// used.
        /// </summary>
        private static DungeonController Dungeon => BaseMonoBehaviour.Get<DungeonController>();

        /// <summary>
        /// The Dark row overkills: 50 × 20 / 2 = 500 against 100 health, and health stops at 0
        /// instead of going negative.
        /// </summary>
        [Theory]
        [InlineData("Physical", 20f, 100f, 10f, 100, 39)] // 10 × 20 / 2 × 0.995^100 = 60.6, rounded up
        [InlineData("Heal", 5f, 0f, -4f, 85, 100)] // a heal takes the full mod: 20, capped at Health
        [InlineData("Dark", 20f, 0f, 50f, 100, 0)]
        public void DamageScalesByTheUsersModAndTheTargetsDefence(string type, float mod, float def, float amount, int health, int left)
        {
            // Attr names are the damage type plus a suffix, so "Physical" gives PhysicalMod here
            // and PhysicalDef on the target.
            var user = Make.Mob((type + "Mod", mod));
            var target = Make.Mob(("Health", 100), (type + "Def", def));
            // The mob is built at its full 100 health, then set to the row's starting health,
            // which is below the maximum in the heal row so the cap can be seen.
            target.CurrentHealth = health;

            Dungeon.ApplyDamage(user, target, type, amount);

            Assert.Equal(left, target.CurrentHealth);
        }

        [Fact]
        public void APartialRunGivesItsShareOfXpAndCreditsOnly()
        {
            var result = Run(0.5f);

            Assert.False(result.Done);
            Assert.Equal(0.5f, result.Progress);
            Assert.Equal(19, result.GainedXp); // (int)(20 × 1.1^7 × 0.5)
            Assert.Equal(5, result.GainedCredits); // (int)(5 × 1.12^7 × 0.5)
            // Items and companions come only with a full clear; half progress gives none of them.
            Assert.Empty(result.GainedItems);
            Assert.Empty(result.GainedCompanions);
        }

        /// <summary>Barons Tower: level 7, Vera drops with rate 1.</summary>
        [Theory]
        [InlineData(true, 246, 78)] // (38 + 3) × 6 XP, (11 + 2) × 6 credits
        [InlineData(false, 41, 13)]
        public void AClearAddsABonusAndTheFirstClearSixTimesTheOrbAndCompanions(bool firstClear, int xp, int credits)
        {
            // For a repeat clear the player has already completed BaronsTower and owns CVera at
            // level 7 before the run is set up.
            var result = Run(1f, () =>
            {
                if (firstClear) return;
                Game.Player.CompletedDungeons.Add("BaronsTower");
                Game.Player.Companions.Add(Make.Companion("CVera", 7));
            });

            Assert.True(result.Done);
            Assert.Equal(xp, result.GainedXp);
            Assert.Equal(credits, result.GainedCredits);
            // Only the first clear drops the orb; a repeat drops nothing.
            Assert.Equal(firstClear ? new[] { "DarkOrb" } : new string[0], result.GainedItems.Select(x => x.Id));
            // The first clear makes CVera join at the dungeon's level, 7; a repeat adds no CVera.
            Assert.Equal(firstClear ? new[] { 7 } : new int[0], result.GainedCompanions.Where(x => x.Id == "CVera").Select(x => x.Level));
        }

        private TravelResult Run(float progress, System.Action before = null)
        {
            NewGame();
            // Runs after the new game and before Initialize, so the changed player state is in
            // place when the rewards are worked out.
            before?.Invoke();
            var dungeon = BaseMonoBehaviour.Get<MapController>().CurrentMap.Dungeons.First(x => x.Id == "BaronsTower");
            Dungeon.Initialize(dungeon, 1);
            // A new TravelResult is set before SetTravelResult fills it, so the returned gains
            // come from this call only.
            Dungeon.TravelResult = new TravelResult();
            Dungeon.SetTravelResult(progress);
            return Dungeon.TravelResult;
        }
    }
}
