/*
 * Drives the town screens as a player would: each test starts a new game from the GameTest base,
 * clicks or taps scene objects addressed by path, and checks both the displayed text and the
 * player state behind it. The helpers at the end find building icons under TownController by the
 * text of their NameText child. They list a scroll view's rows by each row's Text child, so if two
 * share a label the first one found is used. Steps within a test depend on their order, since
 * later checks read what earlier clicks left behind, such as credits spent, notes already seen or
 * gear equipped.
 */
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Structure;
using Melvania.Player;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using UnityEngine;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class TownTests : GameTest
    {
        /// <summary>
        /// Every building panel path below is built on this prefix, and its trailing slash lets a
        /// child name be appended directly.
        /// </summary>
        private const string Building = "Canvas/BuildingPanel/";
        /// <summary>
        /// Content of the inn's inventory scroll view; Rows and Row read its children as the item
        /// rows.
        /// </summary>
        private const string Inv = Building + "InnPanel/InvPanel/Viewport/Content";
        private const string Buy = Building + "ShopPanel/BuyPanel/Viewport/Content";
        private const string Sell = Building + "ShopPanel/SellPanel/Viewport/Content";
        /// <summary>
        /// Several training rows share this clone name, so the tests append "[0]" or "[1]" to pick
        /// one of them.
        /// </summary>
        private const string Train = Building + "TrainingPanel/TrainPanel/Viewport/Content/TrainAttrPanel(Clone)";

        [Fact]
        public void BuildingsStandOnSeededSlotsAndOpenWithTheirNoteOnce()
        {
            NewGame();
            Run("click Canvas/MapPanel/GoToTownButton");
            Assert.Equal("Haven", Text("Canvas/TownPanel/TopPanel/TownNameText"));
            var placed = Placement();
            // A slot is a child position of the town template shifted by a quarter unit on x and
            // y; a child at (2, 3, 0) gives the slot (2.25, 3.25, 0), and each icon must stand on
            // one of these exact points.
            var slots = Host.ChildrenOf(Find("_Prefabs/TownTemplate1/objects")).Select(x => x.transform.localPosition + new Vector3(0.25f, 0.25f, 0)).ToList();
            var names = BaseMonoBehaviour.Get<MapController>().CurrentMap.Towns.First(x => x.Id == "Haven").Buildings.Select(x => x.Name);
            // Both sides are sorted so spawn order does not matter: each building of the town has
            // an icon, and no icon is left over.
            Assert.Equal(names.OrderBy(x => x), placed.Keys.OrderBy(x => x));
            Assert.All(placed.Values, x => Assert.Contains(x, slots));
            // Counting distinct (x, y) pairs against the icon count proves no two buildings share
            // a slot; z is ignored.
            Assert.Equal(placed.Count, placed.Values.Select(x => (x.x, x.y)).Distinct().Count());

            Open("Old Gym");
            Assert.True(Active(Building + "TrainingPanel"));
            Assert.Equal("Old Gym", Text(Building + "TopPanel/HeadingText"));
            Assert.Equal("Credits: 10", Text(Building + "BottomPanel/CreditsText"));
            // On the first visit exactly one note is shown, the tutorial text configured for the
            // Training building type.
            Assert.Equal(new[] { GameConfig.BuildingTuts[BuildingType.Training] }, Notes());
            Run("click " + Building + "BottomPanel/BackToTownButton");
            // Reopening after going back shows no note, so the note is shown once per building
            // type, not once per visit.
            Open("Old Gym");
            Assert.Empty(Notes());

            // After a full scene reload each building must stand on the same slot and the note
            // must stay dismissed, so both placement and the seen-note flag come back unchanged
            // after a restart.
            Host.LoadScene(SceneBuilder.Build);
            Until("Canvas/MapPanel");
            Open("Old Gym");
            Assert.Equal(placed, Placement());
            Assert.True(Active(Building + "TrainingPanel"));
            Assert.Empty(Notes());
        }

        [Fact]
        public void InnShowsTheHeroAndItsItemsEquipsGearUsesScrollsAndSuicideRestarts()
        {
            NewGame();
            foreach (var id in new[] { "WoodenCharm", "PumpShotgun", "ScrollMend", "ScrollDarkBall" })
            {
                // First throws if an id is not in the item database, which fails the test before
                // any UI step.
                Game.Player.Inventory.Add(BaseMonoBehaviour.Get<DatabaseController>().ItemDatabase.Items.First(x => x.Id == id).Clone());
            }

            Open("Half-Wrecked Hotel");
            Notes();
            Assert.Equal("<b>Ash</b>", Text(Building + "InnPanel/HeroPanel/HeroNameText"));
            // The 110 is truncated 100 × 1.1^1, the same level formula the level rules test
            // traces.
            Assert.Equal("Level: 1\nXp: 0 / 110", Text(Building + "InnPanel/HeroPanel/LevelText"));
            Assert.StartsWith("Strength: 4\n", Text(Building + "InnPanel/HeroPanel/StatsText"));
            Assert.Contains("PhysicalMod: 24\n", Text(Building + "InnPanel/HeroPanel/AttrsText"));

            Run("click " + Building + "InnPanel/InvButton");
            // The Dark Orb appears as exactly one row with a count of 3, so identical items are
            // listed as one stacked row.
            Assert.Single(Rows(Inv), x => x == "Dark Orb");
            Assert.Equal("3", Text(Row(Inv, "Dark Orb") + "/Bg/CountText"));
            // Equipping takes the charm out of the list and puts it in the Offhand slot.
            Run("click " + Row(Inv, "Wooden Charm") + "/Button1");
            Assert.Equal("WoodenCharm", Game.Player.Hero.GetGear("Offhand").Id);
            Assert.DoesNotContain("Wooden Charm", Rows(Inv));
            // The shotgun empties the Offhand as well as the Weapon slot, as a two-handed weapon
            // does in the gear rules, so both the charm and the replaced Baretta M9 come back to
            // the list.
            Run("click " + Row(Inv, "Pump Shotgun") + "/Button1");
            Assert.Equal("PumpShotgun", Game.Player.Hero.GetGear("Weapon").Id);
            Assert.Null(Game.Player.Hero.GetGear("Offhand"));
            Assert.Contains("Wooden Charm", Rows(Inv));
            Assert.Contains("Baretta M9", Rows(Inv));
            // Equipping the charm again pushes the shotgun out instead, so the item being equipped
            // always wins the conflict.
            Run("click " + Row(Inv, "Wooden Charm") + "/Button1");
            Assert.Equal("WoodenCharm", Game.Player.Hero.GetGear("Offhand").Id);
            Assert.Null(Game.Player.Hero.GetGear("Weapon"));
            Assert.Contains("Pump Shotgun", Rows(Inv));

            // The Dark Ball scroll is refused: the skill stays unknown and the scroll stays in the
            // list, so a refused use consumes nothing.
            Run("click " + Row(Inv, "Scroll of Dark Ball") + "/Button1");
            Assert.DoesNotContain("DarkBall", Game.Player.Hero.KnownSkills);
            Assert.Contains("Scroll of Dark Ball", Rows(Inv));
            Run("click " + Row(Inv, "Scroll of Mend") + "/Button1");
            Assert.Contains("Mend", Game.Player.Hero.KnownSkills);
            Assert.DoesNotContain("Scroll of Mend", Rows(Inv));
            // The learned skill is already in the save right after the click, with no other step
            // in between.
            Assert.Contains("Mend", Saved().Hero.KnownSkills);

            Run("click " + Building + "InnPanel/EquButton");
            // The equipment view shows an image only for filled slots; after the last swap the
            // weapon slot is empty.
            Assert.True(Active(Building + "InnPanel/EquPanel/OffhandGearPanel/GearImage"));
            Assert.False(Active(Building + "InnPanel/EquPanel/WeaponGearPanel/GearImage"));
            Run("click " + Building + "InnPanel/HeroButton");
            // Suicide returns to the menu with no current player and no save, so the next game
            // starts from nothing.
            Run("click " + Building + "InnPanel/HeroPanel/SuicideButton");
            Until("Canvas/MenuPanel");
            Assert.Null(Game.Player);
            Assert.Null(Saved());
        }

        [Fact]
        public void ShopSellsItsStockForCreditsBuysBackATenthAndSellsAllCommons()
        {
            NewGame();
            Open("Scrap Merchant");
            Notes();
            var stock = Rows(Buy);
            // Only the first six rows are pinned by name; the test checks that eight rows exist
            // but not what the last two are.
            Assert.Equal(8, stock.Count);
            Assert.Equal(new[] { "Scroll of Mend", "Scroll of Dark Ball", "Scroll of Uppercut", "Rusty Pipe", "Padded Jacket", "Wooden Charm" }, stock.Take(6));
            // With 10 credits the Rusty Pipe click changes nothing: credits stay 10 and the
            // inventory keeps its 3 entries, so a refused purchase leaves both untouched.
            Run("click " + Row(Buy, "Rusty Pipe") + "/Button1");
            Assert.Equal(10, Game.Player.Credits);
            Assert.Equal(3, Game.Player.Inventory.Count);
            Run("click " + Row(Buy, "Scroll of Mend") + "/Button1");
            // The scroll took 8 of the 10 credits, and the panel text is refreshed at once.
            Assert.Equal("Credits: 2", Text(Building + "BottomPanel/CreditsText"));
            Assert.Contains(Game.Player.Inventory, x => x.Id == "ScrollMend");

            Run("click " + Building + "ShopPanel/SellButton");
            // Selling one orb out of the stack of three: 2 + 50 gives 52 credits and leaves 2
            // orbs.
            Assert.Equal("Sell (50c)", Text(Row(Sell, "Dark Orb") + "/Button1/Text"));
            Run("click " + Row(Sell, "Dark Orb") + "/Button1");
            Assert.Equal((52, 2), (Game.Player.Credits, Orbs()));
            Run("click " + Building + "ShopPanel/BuyButton");
            Run("click " + Row(Buy, "Padded Jacket") + "/Button1");
            // The jacket took 12 credits: 52 − 12 = 40.
            Assert.Equal(40, Game.Player.Credits);

            Run("click " + Building + "BottomPanel/BackToTownButton");
            Open("Scrap Merchant");
            // Bought items leave the shop's stock, and the remaining rows keep their original
            // order.
            Assert.Equal(stock.Where(x => x != "Scroll of Mend" && x != "Padded Jacket"), Rows(Buy));
            Run("click " + Building + "ShopPanel/SellButton");
            Run("click " + Building + "ShopPanel/SellPanel/SellBatchPanel/SellBatchButton");
            // Selling in bulk leaves only the Dark Orb row, so the orb is kept out of the batch.
            Assert.Equal(new[] { "Dark Orb" }, Rows(Sell));
            // The batch brought in one credit in total, and the save already holds the new amount.
            Assert.Equal((41, 41), (Game.Player.Credits, Saved().Credits));
            // After the batch the shop shows its full original stock again, with the bought scroll
            // and jacket back in their first places.
            Assert.Equal(stock, Rows(Buy));
        }

        [Fact]
        public void TrainingSpendsAPointToRaiseAStatAndNothingWithoutOne()
        {
            NewGame();
            // Training points are set directly on the player before the panel opens, so the panel
            // reads 1 when it is built.
            Game.Player.TrainPoints = 1;
            Open("Old Gym");
            Notes();
            Assert.Equal("Training Points: 1", Text(Building + "TrainingPanel/TrainPointsText"));
            // The displayed cost follows the stat value: 4 at Strength 4, and 5 after one raise.
            Assert.Equal(("Strength: 4", "Cost: 4"), (Text(Train + "[0]/StatText"), Text(Train + "[0]/CostText")));
            Assert.Equal("Vitality: 4", Text(Train + "[1]/StatText"));
            // Taken before the raise so that the raise's effect on the derived attr can be checked
            // as a difference.
            var physical = Game.Player.Hero.Attrs.First(x => x.Name == "PhysicalMod").Value;

            Run("click " + Train + "[0]/Button1");
            Assert.Equal((5, 0), (Game.Player.Hero.Stats["Strength"], Game.Player.TrainPoints));
            // One point of Strength adds 2 to PhysicalMod.
            Assert.Equal(physical + 2, Game.Player.Hero.Attrs.First(x => x.Name == "PhysicalMod").Value);
            Assert.Equal(("Strength: 5", "Cost: 5"), (Text(Train + "[0]/StatText"), Text(Train + "[0]/CostText")));
            Assert.Equal("Training Points: 0", Text(Building + "TrainingPanel/TrainPointsText"));
            Assert.Equal(5, Saved().Hero.Stats["Strength"]);

            // With no points left the same click changes neither the stat nor the points.
            Run("click " + Train + "[0]/Button1");
            Assert.Equal((5, 0), (Game.Player.Hero.Stats["Strength"], Game.Player.TrainPoints));
        }

        /// <summary>Goes to the town from the map when needed and taps the building showing that name.</summary>
        private static void Open(string name)
        {
            // The town button is clicked only when the map is showing; from the town or a building
            // the tap happens directly.
            if (Active("Canvas/MapPanel")) Run("click Canvas/MapPanel/GoToTownButton");
            // First throws if no icon carries that label, which fails the test with the name
            // missing.
            Run("tap " + ConsolePlayer.PathOf(Icons().First(x => Label(x) == name)));
        }

        /// <summary>
        /// Only instantiated BuildingIcon prefabs count; other objects under TownController are
        /// ignored.
        /// </summary>
        private static IEnumerable<GameObject> Icons() => Host.ChildrenOf(Find("TownController")).Where(x => x.name == "BuildingIcon(Clone)");

        /// <summary>
        /// The label is the TextMesh text of the icon's NameText child, the same string shown above
        /// the building.
        /// </summary>
        private static string Label(GameObject icon) => Host.ChildrenOf(icon).First(x => x.name == "NameText").GetComponent<TextMesh>().text;

        /// <summary>
        /// ToDictionary throws if two icons share a label, so duplicate building names fail any
        /// placement check.
        /// </summary>
        private static Dictionary<string, Vector3> Placement() => Icons().ToDictionary(Label, x => x.transform.localPosition);

        /// <summary>
        /// One label per row in child order, each read from the row's Text child; the order is what
        /// the stock checks compare.
        /// </summary>
        private static List<string> Rows(string content) => Host.ChildrenOf(Find(content)).Select(x => Text(ConsolePlayer.PathOf(x) + "/Text")).ToList();

        /// <summary>
        /// Returns the path of the first row with that label, so callers can append a child such as
        /// "/Button1".
        /// </summary>
        private static string Row(string content, string name) => ConsolePlayer.PathOf(Host.ChildrenOf(Find(content)).First(x => Text(ConsolePlayer.PathOf(x) + "/Text") == name));
    }
}
