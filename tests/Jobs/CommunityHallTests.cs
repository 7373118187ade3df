/*
 * Recruits and dismisses the companion Milo in the community hall, opens his info panel and equips
 * a jacket on him from the player's inventory. A Sewers scavenge comes first so that Milo is in
 * the hall. The jacket is a clone from the item database, inserted at the front of the inventory
 * so it is the first row of the gear list. Recruit toggles Milo's place in DungeonCompanions,
 * while Companions keeps him either way.
 */
using System.Linq;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using UnityEngine;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class CommunityHallTests : GameTest
    {
        private const string Hall = "Canvas/BuildingPanel/CommunityHallPanel/";
        /// <summary>
        /// Path prefix for the first companion row. It ends in a slash so child names can be
        /// appended.
        /// </summary>
        private const string Milo = Hall + "CompPanel/Viewport/Content/CompanionPanel(Clone)[0]/";

        [Fact]
        public void HallRecruitsDismissesShowsInfoAndChangesGear()
        {
            NewGame();
            Scavenge("Sewers");
            // This cloned jacket is the object later checked with Assert.Same, so the gear slot
            // must end up holding this exact instance.
            var jacket = BaseMonoBehaviour.Get<DatabaseController>().ItemDatabase.Items.First(x => x.Id == "PaddedJacket").Clone();
            Game.Player.Inventory.Insert(0, jacket);
            OpenBuilding("Community Hall");
            Assert.Equal("Milo", Text(Milo + "Text"));

            // Button1 toggles. The first click recruits Milo by his id CMilo, the second dismisses
            // him, and the label flips each time.
            Run($"click {Milo}Button1");
            Assert.Equal(new[] { "CMilo" }, Game.Player.DungeonCompanions);
            Assert.Equal("Dismiss", Text(Milo + "Button1/Text"));
            Run($"click {Milo}Button1");
            Assert.Empty(Game.Player.DungeonCompanions);
            Assert.Equal("Recruit", Text(Milo + "Button1/Text"));

            Run($"click {Milo}Button2");
            var milo = Game.Player.Companions.Single();
            Assert.Equal("Milo", Text(Hall + "InfoPanel/NameText"));
            // The first lines of the info text come from the companion object itself: level, then
            // current and next-level XP, then Strength.
            Assert.StartsWith($"Level: {milo.Level}\nXp: {milo.Xp} / {milo.NextLevelReqXp}\nStrength: ", Text(Hall + "InfoPanel/InfoText"));
            Assert.Contains("Health: ", Text(Hall + "InfoPanel/AttrText"));
            // Before the jacket, Milo has a second skill but no third, and a weapon but no body
            // armor.
            Assert.True(Active(Hall + "InfoPanel/SkillPanel2/Image"));
            Assert.False(Active(Hall + "InfoPanel/SkillPanel3/Image"));
            Assert.True(Active(Hall + "InfoPanel/WeaponGearPanel/GearImage"));
            Assert.False(Active(Hall + "InfoPanel/BodyGearPanel/GearImage"));

            Run($"click {Hall}InfoPanel/ChangeGearButton");
            Assert.Equal("Padded Jacket", Text(Hall + "InvPanel/InvListPanel/Viewport/Content/ItemPanel(Clone)[0]/Text"));
            // The gear list shows only items that are neither usable nor Dark Orbs, so its row
            // count must equal that filtered inventory count.
            var items = Host.ChildrenOf(Find(Hall + "InvPanel/InvListPanel/Viewport/Content")).Count();
            Assert.Equal(Game.Player.Inventory.Count(x => !x.IsUsable && x.TypeVal != ItemType.DarkOrb), items);
            Run($"click {Hall}InvPanel/InvListPanel/Viewport/Content/ItemPanel(Clone)[0]/Button1");
            // Equipping moves the item: it lands in the BodyArmor slot and leaves the inventory.
            Assert.Same(jacket, milo.GetGear("BodyArmor"));
            Assert.DoesNotContain(jacket, Game.Player.Inventory);
            Assert.True(Active(Hall + "InfoPanel/BodyGearPanel/GearImage"));
        }
    }
}
