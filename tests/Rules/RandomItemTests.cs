using System.Linq;
using Melvania.Base.Structure;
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
            for (var seed = 0; seed < 5; seed++)
            {
                Assert.Equal(rarity, Content.GenerateItem(seed, 1337, null, rarity, "Rat").RarityVal);
            }
        }

        private static string Describe(Item item) => string.Join("|", item.Id, item.Type, item.Rarity, item.Sprite, item.FlavorText, string.Join(",", item.Tags),
            string.Join(",", item.AttrMods.Select(x => x.TargetAttr + x.Value + "/" + x.LevelMod)), item.Attrs.GetVal("Cost"));
    }
}
