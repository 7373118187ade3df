/*
 * Checks how an Attr's value is built from its base and mods: mods are applied in list order, each
 * working on the previous result, and level-scaled mods follow the entity's level.
 */
using System.Collections.Generic;
using Melvania.RpgSimGame.Entity;
using Xunit;

namespace Melvania.Tests.Rules
{
    public class AttrTests
    {
        [Fact]
        public void ModsApplyInListOrderEachFeedingTheNext()
        {
            var attr = new Attr { BaseValue = 10 };
            attr.Mod(new AttrMod { Type = AttrModType.Direct, Value = 5 });
            attr.Mod(new AttrMod { Type = AttrModType.Percent, Value = 0.5f });
            // Direct first, then Percent: (10 + 5) × 1.5 = 22.5.
            Assert.Equal(22.5f, attr.Value);
            attr.Mods.Reverse();
            // Reversing the public Mods list changes the result to 10 × 1.5 + 5 = 20, so Value is
            // worked out from the list as it stands when read.
            Assert.Equal(20f, attr.Value);
        }

        [Fact]
        public void LevelModsGrowWithTheEntityLevel()
        {
            var hero = new Hero { Attrs = new List<Attr> { new Attr { Name = "Health", BaseValue = 10 } } };
            hero.Attrs[0].Mod(new AttrMod { Type = AttrModType.Direct, Value = 2, LevelMod = 0.5f });
            // This mod sets only LevelMod, so all of its effect comes from the level.
            hero.Attrs[0].Mod(new AttrMod { Type = AttrModType.Percent, LevelMod = 0.1f });
            hero.AdjustToLevel(4);
            // (10 + 2 + 0.5 × 4) × (1 + 0.1 × 4)
            Assert.Equal(19.6f, hero.Attrs.GetVal("Health"), 4);
        }
    }
}
