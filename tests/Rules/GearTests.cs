/*
 * Tests equipping, unequipping and item use on starter heroes from Make. The tests follow where
 * replaced gear goes, which slots stay filled, and how PhysicalMod moves with each swap. They also
 * cover AttrReq.Check across its kinds of requirement.
 */
using System.Linq;
using Melvania.RpgSimGame.Entity;
using Xunit;

namespace Melvania.Tests.Rules
{
    public class GearTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AWeaponTakesItsSlotAndPushesOutTheOffhandOnlyWhenTwoHanded(bool twoHanded)
        {
            var player = Make.PlayerWith(0); // Soldier: Baretta M9, PhysicalMod +10
            var relic = Make.Item(ItemType.Offhand, "Relic", 3, "Relic");
            player.Inventory.Add(relic);
            // The relic goes in the Offhand first, so the two-handed case has something to push
            // out.
            player.EquipGear(relic);
            var before = player.Hero.Attrs.GetVal("PhysicalMod");
            var gun = Make.Item(ItemType.Weapon, "Gun", 8, twoHanded ? new[] { "Firearm", "Two-Handed" } : new[] { "Firearm" });
            player.Inventory.Add(gun);

            player.EquipGear(gun);

            Assert.Same(gun, player.Hero.Gear["Weapon"]);
            Assert.Equal(!twoHanded, player.Hero.Gear.ContainsKey("Offhand"));
            // Replaced gear joins the end of the inventory in the order it leaves: the Baretta,
            // then the relic, while the gun leaves the inventory.
            Assert.Equal(twoHanded ? new[] { "BarettaM9", "Relic" } : new[] { "BarettaM9" }, player.Inventory.Select(x => x.Id));
            // The Baretta's +10 leaves and the gun's +8 arrives; in the two-handed case the
            // relic's +3 leaves too, so PhysicalMod ends 5 lower.
            Assert.Equal(before - 10 + 8 - (twoHanded ? 3 : 0), player.Hero.Attrs.GetVal("PhysicalMod"), 4);
        }

        [Fact]
        public void AnOffhandPushesOutATwoHandedWeaponAndTheAttrsComeBack()
        {
            var player = Make.PlayerWith(1); // Priest: vest, leggings and cross, no weapon
            var before = player.Hero.Attrs.ToDictionary(x => x.Name, x => x.Value);
            var shotgun = Make.Item(ItemType.Weapon, "Shotgun", 8, "Firearm", "Two-Handed");
            player.Inventory.Add(shotgun);
            player.EquipGear(shotgun);
            // After the shotgun pushed the cross out of the Offhand, the cross is the only
            // inventory entry with that id.
            var cross = player.Inventory.Single(x => x.Id == "PriestsCross");

            player.EquipGear(cross);

            Assert.Same(cross, player.Hero.Gear["Offhand"]);
            Assert.False(player.Hero.Gear.ContainsKey("Weapon"));
            // Equipping the cross pushes the two-handed shotgun back into the inventory.
            Assert.Equal(new[] { "Shotgun" }, player.Inventory.Select(x => x.Id));
            // After the swap and swap back every attr equals its starting value, so adding and
            // removing gear leaves no mod behind.
            Assert.All(before, x => Assert.Equal(x.Value, player.Hero.Attrs.GetVal(x.Key), 4));
        }

        [Fact]
        public void AnUnequippedItemLeavesItsSlotSoTheNextEquipDoesNotAddItAgain()
        {
            var player = Make.PlayerWith(0);
            var baretta = player.Hero.Gear["Weapon"];
            // Unequipping moves the Baretta into the inventory and frees the Weapon slot.
            player.UnequipGear(baretta);
            var gun = Make.Item(ItemType.Weapon, "Gun", 8, "Firearm");
            player.Inventory.Add(gun);

            player.EquipGear(gun);

            Assert.Same(gun, player.Hero.Gear["Weapon"]);
            // The Baretta appears once: the freed slot held nothing, so equipping the gun put
            // nothing more into the inventory.
            Assert.Equal(new[] { "BarettaM9" }, player.Inventory.Select(x => x.Id));
        }

        [Fact]
        public void AnUnmetRequirementLeavesTheGearAsItWas()
        {
            var player = Make.PlayerWith(0);
            var gun = Make.Item(ItemType.Weapon, "Gun", 8, "Firearm");
            // A level 1 hero cannot meet a level 2 requirement.
            gun.AttrReqs.Add(new AttrReq { AttrName = "Level", AttrType = "Level", MinValue = 2 });
            player.Inventory.Add(gun);
            var before = player.Hero.Attrs.GetVal("PhysicalMod");

            player.EquipGear(gun);

            Assert.Equal("BarettaM9", player.Hero.Gear["Weapon"].Id);
            // A refused equip leaves the gun in the inventory, the Baretta in its slot, and the
            // attrs unchanged.
            Assert.Same(gun, player.Inventory.Single());
            Assert.Equal(before, player.Hero.Attrs.GetVal("PhysicalMod"));
        }

        // The Soldier at level 1: Strength 4, Health 50 + 3 × 10 gear + 4 × 5 Vitality = 100.
        [Theory]
        [InlineData("Level", "Level", 1, true)]
        [InlineData("Level", "Level", 2, false)]
        [InlineData("Strength", "Stat", 4, true)]
        [InlineData("Strength", "Stat", 5, false)]
        [InlineData("Luck", "Stat", 0, false)]
        [InlineData("Health", "Attr", 100, true)]
        [InlineData("Health", "Attr", 101, false)]
        [InlineData("Strength", "Skill", 0, false)]
        public void ARequirementChecksTheHerosLevelStatOrAttr(string name, string type, float min, bool met)
        {
            // The rows show that the minimum is inclusive (Strength 4 passes at 4 and fails at 5,
            // Health 100 passes at 100 and fails at 101), that Luck fails even at a minimum of 0,
            // and that the kind "Skill" is not met here.
            Assert.Equal(met, new AttrReq { AttrName = name, AttrType = type, MinValue = min }.Check(Make.Starter(0)));
        }

        [Fact]
        public void AScrollTeachesItsSkillOnceAndIsUsedUp()
        {
            var player = Make.PlayerWith(0);
            var first = Scroll("Mend", "Level", "Level", 1);
            var second = Scroll("Mend", "Level", "Level", 1);
            player.Inventory.AddRange(new[] { first, second });

            // Both scrolls are accepted and used up, yet Mend is added only once, after the
            // starting Punch and HipShot.
            Assert.True(player.UseItem(first));
            Assert.True(player.UseItem(second));

            Assert.Empty(player.Inventory);
            Assert.Equal(new[] { "Punch", "HipShot", "Mend" }, player.Hero.KnownSkills);
        }

        [Fact]
        public void AnUnmetRequirementRefusesTheScrollAndKeepsIt()
        {
            var player = Make.PlayerWith(0);
            var scroll = Scroll("Uppercut", "Strength", "Stat", 5);
            player.Inventory.Add(scroll);

            // Uppercut asks for Strength 5 and the Soldier has 4, so the use returns false and
            // nothing changes.
            Assert.False(player.UseItem(scroll));

            Assert.Same(scroll, player.Inventory.Single());
            Assert.DoesNotContain("Uppercut", player.Hero.KnownSkills);
        }

        /// <summary>
        /// A scroll with no PhysicalMod and a single requirement, identified as "Scroll" plus the
        /// skill id.
        /// </summary>
        private static Item Scroll(string skill, string reqName, string reqType, float min)
        {
            var scroll = Make.Item(ItemType.Scroll, "Scroll" + skill, 0);
            scroll.ScrollSkillLearn = skill;
            scroll.AttrReqs.Add(new AttrReq { AttrName = reqName, AttrType = reqType, MinValue = min });
            return scroll;
        }
    }
}
