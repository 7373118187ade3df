/*
 * Saves a fully set up player through SaveController, loads it back as a new object, and compares
 * it field by field: hero, inventory, companions in the dungeon party, tutorial flags, ad times
 * and a pending dungeon wait with its own gained companion.
 */
using System;
using System.Linq;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using Xunit;

namespace Melvania.Tests.Rules
{
    public class SaveTests : GameTest
    {
        [Fact]
        public void APlayerComesBackFromTheSaveAsItWasSaved()
        {
            NewGame(2, "Bo");
            var player = Game.Player;
            var vera = Make.Companion("CVera", 3);
            player.Companions.Add(vera);
            // The party is saved as companion ids; the loaded DungeonParty must turn them back
            // into the companion itself.
            player.DungeonCompanions.Add(vera.Id);
            player.BuildingTutCheck[BuildingType.Shop] = true;
            player.AdWatchTimes.Add(DateTime.Now.AddHours(-1));
            // Finish and RealFinish are 60 seconds apart, so a swap of the two fields would be
            // caught.
            player.WaitInfo = new WaitInfo { Type = WaitType.Dungeon, DestinationId = "RatNest", Finish = DateTime.Now.AddSeconds(90), RealFinish = DateTime.Now.AddSeconds(30), TravelSeed = 7 };
            player.WaitInfo.TravelResult.GainedCompanions.Add(Make.Companion("CMilo", 2));
            var save = BaseMonoBehaviour.Get<SaveController>();

            save.Save(player);
            var loaded = save.Load();

            // Loading builds a new player, so the field checks below compare saved data and not
            // the same object.
            Assert.NotSame(player, loaded);
            Assert.Equal("Bo", loaded.Hero.NickName);
            Assert.Equal(player.Hero.Stats, loaded.Hero.Stats);
            Assert.Equal(player.Hero.Gear.Keys, loaded.Hero.Gear.Keys);
            Assert.All(player.Hero.Attrs, x => Assert.Equal(x.Value, loaded.Hero.Attrs.GetVal(x.Name)));
            Assert.Equal(player.Inventory.Select(x => x.Id), loaded.Inventory.Select(x => x.Id));
            Assert.Equal(player.CompletedDungeons, loaded.CompletedDungeons);
            // The party member must load as a Companion at level 3 with its stat progress and
            // HealMod, not as a plain entity.
            var companion = Assert.IsType<Companion>(loaded.DungeonParty.Single());
            Assert.Equal(3, companion.Level);
            Assert.Equal(vera.StatProgress, companion.StatProgress);
            Assert.Equal(vera.Attrs.GetVal("HealMod"), companion.Attrs.GetVal("HealMod"));
            Assert.Equal(player.BuildingTutCheck, loaded.BuildingTutCheck);
            Assert.Equal(player.AdWatchTimes, loaded.AdWatchTimes);
            Assert.Equal(WaitType.Dungeon, loaded.WaitInfo.Type);
            Assert.Equal(player.WaitInfo.Finish, loaded.WaitInfo.Finish);
            // The finish time comes back as local time, so it compares correctly against
            // DateTime.Now.
            Assert.Equal(DateTimeKind.Local, loaded.WaitInfo.Finish.Kind);
            Assert.Equal(player.WaitInfo.RealFinish, loaded.WaitInfo.RealFinish);
            // A companion inside the pending travel result keeps its type and level too.
            Assert.Equal(2, Assert.IsType<Companion>(loaded.WaitInfo.TravelResult.GainedCompanions.Single()).Level);
        }
    }
}
