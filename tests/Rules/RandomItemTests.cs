/*
 * Tests random item generation: the result depends only on the seed arguments and not on Unity's
 * global random state, the asked rarity is always the one given, and a set where no name rolls
 * that rarity still ends. A mob from the database drops only its configured item types.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using Xunit;

namespace Melvania.Tests.Rules
{
    /// <summary>RandomContentController.GenerateItem, which makes shop stock and mob drops.</summary>
    public class RandomItemTests : GameTest
    {
        private static RandomContentController Content => BaseMonoBehaviour.Get<RandomContentController>();

        [Fact]
        public void TheSameInputsGiveTheSameItem()
        {
            // The global state is reseeded with different values before each call, so equal items
            // show that only the two arguments decide the result.
            UnityEngine.Random.InitState(1);
            var first = Describe(Content.GenerateItem(12345, 1337));
            UnityEngine.Random.InitState(2);
            Assert.Equal(first, Describe(Content.GenerateItem(12345, 1337)));
        }

        [Theory]
        [InlineData(Rarity.Common)]
        [InlineData(Rarity.Rare)]
        [InlineData(Rarity.Epic)]
        [InlineData(Rarity.Legendary)]
        public void TheRarityAskedIsTheRarityGiven(Rarity rarity)
        {
            // Five seeds per rarity, all for the Rat set in world 1337.
            for (var seed = 0; seed < 5; seed++)
            {
                Assert.Equal(rarity, Content.GenerateItem(seed, 1337, null, rarity, "Rat").RarityVal);
            }
        }

        [Fact]
        public void ARarityThatNoNameInTheSetRollsIsStillGiven()
        {
            // Zombie's Legendary names are masks: none of the 16 rolls Legendary in world 1.
            var run = Task.Run(() => Content.GenerateItem(0, 1, new List<ItemType> { ItemType.HeadArmor }, Rarity.Legendary, "Zombie"));

            // The task with a 10-second wait fails the test if generation never returns, rather
            // than hanging the whole run.
            Assert.True(run.Wait(10000), "the name loop never ends");
            var item = run.Result;
            // The set's mask names are still used even though none of them rolls Legendary.
            Assert.Contains("Mask", item.Tags);
            Assert.Equal(Rarity.Legendary, item.RarityVal);
        }

        [Fact]
        public void AMobFromTheDatabaseDropsOnlyItsRandomDropTypes()
        {
            NewGame();
            var rat = (Mob)BaseMonoBehaviour.Get<DatabaseController>().MobDatabase.Mobs.First(x => x.Id == "Rat").Clone();
            // Seeding makes the 20 drop rolls repeatable.
            UnityEngine.Random.InitState(1);

            // A null roll means no drop and is left out.
            var types = Enumerable.Range(0, 20).Select(x => rat.DetermineRandDropForRarity(Rarity.Common)).Where(x => x != null).Select(x => x.TypeVal).ToList();

            // At least one drop is required, so the type check below is not passed by an empty
            // list.
            Assert.NotEmpty(types);
            Assert.All(types, x => Assert.Contains(x, new[] { ItemType.HeadArmor, ItemType.LegArmor, ItemType.BodyArmor }));
        }

        /// <summary>
        /// Joining the fields with separators lets one Assert.Equal compare two items and show the
        /// whole item on a mismatch.
        /// </summary>
        private static string Describe(Item item) => string.Join("|", item.Id, item.Type, item.Rarity, item.Sprite, item.FlavorText, string.Join(",", item.Tags),
            string.Join(",", item.AttrMods.Select(x => x.TargetAttr + x.Value + "/" + x.LevelMod)), item.Attrs.GetVal("Cost"));
    }
}
