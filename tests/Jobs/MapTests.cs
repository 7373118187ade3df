/*
 * Covers the world map: tapping nodes, refused and completed travel, a scavenge with its replayed
 * run, a companion in the replay, and ending waits with a Dark Orb or an ad. The tests use tap,
 * click, drag and frames commands. They read back marker positions, travel line colors, panel
 * texts, the player's state and the saved copy from Saved(). Travel and scavenging set
 * Player.WaitInfo. The orb button ends the wait, the dungeon panel replays the run, and the
 * result's back button applies the result to the player and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Helper;
using Melvania.Base.Structure;
using Melvania.Player;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using UnityEngine;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class MapTests : GameTest
    {
        [Fact]
        public void TapsSelectOnlyLinkedNodesAndTheMapShowsTicksOrbsCameraAndTown()
        {
            NewGame();
            var map = BaseMonoBehaviour.Get<MapController>();
            var marker = Find("_Map/MapSelectedIndicator").transform;
            // Finds the travel line between two locations in either direction and returns its
            // sprite color, which shows whether that route is selected.
            Func<string, string, Color> line = (a, b) => map.TravelLines
                .First(x => x.LocId1 == a && x.LocId2 == b || x.LocId1 == b && x.LocId2 == a).LineObj.GetComponent<SpriteRenderer>().color;
            // Converted once so it can be compared with a SpriteRenderer color.
            var target = GameConfig.MapTargetMarkerColor.Convert();

            // Camford is linked to Haven. The marker moves onto it, only the town travel button
            // shows, and the Haven to Camford line takes the target color.
            Run("tap " + Node("Camford"));
            Assert.Equal(Find(Node("Camford")).transform.localPosition.x, marker.localPosition.x);
            Assert.True(Active("Canvas/MapPanel/TravelToTownButton"));
            Assert.False(Active("Canvas/MapPanel/TravelToDungeonButton"));
            Assert.Equal(target, line("Haven", "Camford"));

            // Selecting Sewers gives the target color to the Haven to RatSewers line, and the
            // Haven to Camford line now shows the current-marker color.
            Run("tap " + Node("Sewers"));
            var sewers = Find(Node("Sewers")).transform.localPosition;
            Assert.Equal((sewers.x, sewers.y), (marker.localPosition.x, marker.localPosition.y));
            Assert.True(Active("Canvas/MapPanel/TravelToDungeonButton"));
            Assert.False(Active("Canvas/MapPanel/TravelToTownButton"));
            Assert.Equal(target, line("Haven", "RatSewers"));
            Assert.Equal(GameConfig.MapCurrentMarkerColor.Convert(), line("Haven", "Camford"));

            // Grimwater and Abandoned Mall are not linked, so these taps must change nothing: the
            // marker and the selected line stay on Sewers.
            Run("tap " + Node("Grimwater"));
            Run("tap " + Node("Abandoned Mall"));
            Assert.Equal((sewers.x, sewers.y), (marker.localPosition.x, marker.localPosition.y));
            Assert.True(Active("Canvas/MapPanel/TravelToDungeonButton"));
            Assert.Equal(target, line("Haven", "RatSewers"));

            // Each dungeon node shows a tick exactly when its id is in CompletedDungeons.
            foreach (var dungeon in map.CurrentMap.Dungeons)
            {
                Assert.Equal(Game.Player.CompletedDungeons.Contains(dungeon.Id), Active(Node(dungeon.Name) + "/Tick"));
            }

            // The button shows the starting count of 3 orbs.
            Assert.Equal("3 (+ADD)", Text("Canvas/MapPanel/BuyDarkOrbsButton/Text"));
            var camera = Camera.main.transform.position;
            // Dragging by positive x and y moves the camera towards lower x and y.
            Run("drag 100 50");
            Assert.True(Camera.main.transform.position.x < camera.x && Camera.main.transform.position.y < camera.y);
            Run("click Canvas/MapPanel/GoToTownButton");
            Assert.True(Active("Canvas/TownPanel"));
        }

        [Fact]
        public void TravelIsRefusedByLevelAndByDungeonThenWaitsAndArrives()
        {
            NewGame();
            Run("tap " + Node("Camford"));
            Run("click Canvas/MapPanel/TravelToTownButton");
            // Camford needs level 4, so a new hero is refused.
            Assert.Contains("Reach level 4", Text(Note + "Text"));
            Run(Ok);
            // At level 4 the next requirement is Rat Nest. With it removed from the cleared list,
            // the refusal names that dungeon and no wait is started.
            Game.Player.Hero.AdjustToLevel(4);
            Game.Player.CompletedDungeons.Remove("RatNest");
            Run("click Canvas/MapPanel/TravelToTownButton");
            Assert.Contains("\"Rat Nest\"", Text(Note + "Text"));
            Run(Ok);
            Assert.Equal(WaitType.None, Game.Player.WaitInfo.Type);

            Game.Player.CompletedDungeons.Add("RatNest");
            // Printed captures console output. A travel that starts logs a scheduled notification
            // whose text is Travel Completed!.
            var printed = Printed(() => Run("click Canvas/MapPanel/TravelToTownButton"));
            Assert.Contains("[notification] at", printed);
            Assert.Contains("Travel Completed!", printed);
            Assert.Equal("Travelling to Camford", Text("Canvas/WaitPanel/TopPanel/DestinationText"));
            // The wait is already in the saved copy, with type Town and the destination id.
            Assert.Equal((WaitType.Town, "Camford"), (Saved().WaitInfo.Type, Saved().WaitInfo.DestinationId));

            // The Dark Orb ends the wait. The town panel opens, Camford becomes the current and a
            // traveled town, and the save shows no wait.
            Run("click " + OrbButton);
            Until("Canvas/TownPanel", 5);
            Assert.Equal("Camford", Text("Canvas/TownPanel/TopPanel/TownNameText"));
            Assert.Equal("Camford", Game.Player.CurrentTown);
            Assert.Contains("Camford", Game.Player.TraveledTowns);
            Assert.Equal(("Camford", WaitType.None), (Saved().CurrentTown, Saved().WaitInfo.Type));
        }

        [Fact]
        public void ScavengeReplaysTheRunThenBackAddsTheResultFirstClearSixfold()
        {
            NewGame();
            // A new game counts the starting town's dungeons as cleared; this run is made a first clear.
            Game.Player.CompletedDungeons.Remove("RatSewers");
            TravelTo("Sewers");
            Assert.Equal("Scavenging Sewers", Text("Canvas/WaitPanel/TopPanel/DestinationText"));
            // The result is read before the replay. The replay, the result panel and the rewards
            // are all compared against this same object.
            var result = Game.Player.WaitInfo.TravelResult;
            Run("click " + OrbButton);

            var names = new HashSet<string>();
            var effects = false;
            // Steps one frame at a time, up to 10000 frames, until the result panel shows. Along
            // the way it collects the names of dungeon entities and notes whether any effect
            // object appeared.
            for (var i = 0; i < 10000 && !Active("Canvas/ResultPanel"); i++)
            {
                Run("frames 1");
                foreach (var go in Host.ChildrenOf(Find("_Dungeon")))
                {
                    effects |= go.name == "DungeonEffect(Clone)";
                    // An entity's name is read from the TextMesh on its EntityName child.
                    if (go.name == "DungeonEntity(Clone)") names.Add(Host.ChildrenOf(go).First(x => x.name == "EntityName").GetComponent<TextMesh>().text);
                }
            }

            Assert.Superset(new HashSet<string> { "Ash", "Rat" }, names);
            Assert.True(effects);
            var feed = Text("Canvas/DungeonPanel/BottomPanel/CombatFeedMask/Text");
            Assert.Contains("Ash used", feed);
            // A Looted corpse of line appears in the feed exactly when the result holds an item
            // other than a Dark Orb.
            Assert.Equal(result.GainedItems.Any(x => x.Id != "DarkOrb"), feed.Contains("Looted corpse of"));

            Assert.True(result.Done);
            Assert.Equal("Scavenge Successful!", Text("Canvas/ResultPanel/TopPanel/ResultHeadingText"));
            Assert.Equal($"+{result.GainedXp} XP", Text("Canvas/ResultPanel/MiddlePanel/GainedXpText"));
            Assert.Equal($"+{result.GainedCredits} Credits", Text("Canvas/ResultPanel/MiddlePanel/GainedCreditsText"));
            var loot = Host.ChildrenOf(Find("Canvas/ResultPanel/MiddlePanel/LootPanel/Viewport/Content"));
            // Loot rows list the item names in the same order as GainedItems.
            Assert.Equal(result.GainedItems.Select(x => x.Name), loot.Select(x => Text(ConsolePlayer.PathOf(x) + "/Text")));

            // Back applies the result: Milo joins with his join text, every gained item enters the
            // inventory, Sewers becomes discovered and completed, its tick shows, and the save
            // matches.
            Run("click Canvas/ResultPanel/BottomPanel/BackToTownButton");
            var notes = Notes();
            Assert.Contains(BaseMonoBehaviour.Get<DatabaseController>().CompanionDatabase.Companions.First(x => x.Id == "CMilo").JoinText, notes);
            Assert.Contains(Game.Player.Companions, x => x.Id == "CMilo");
            // The player starts with 10 credits, so after this first clear they hold 10 + 36 = 46.
            Assert.Equal(10 + result.GainedCredits, Game.Player.Credits);
            Assert.All(result.GainedItems, x => Assert.Contains(x, Game.Player.Inventory));
            Assert.Contains("RatSewers", Game.Player.DiscoveredDungeons);
            Assert.Contains("RatSewers", Game.Player.CompletedDungeons);
            Assert.True(Active(Node("Sewers") + "/Tick"));
            Assert.True(Active("Canvas/MapPanel"));
            Assert.Equal((WaitType.None, Game.Player.Credits), (Saved().WaitInfo.Type, Saved().Credits));

            // Sewers (level 1) gives 24 XP and 6 credits for a full run; the first clear gives six times that and a Dark Orb.
            Assert.Equal((144, 36), (result.GainedXp, result.GainedCredits));
            Assert.Contains(result.GainedItems, x => x.Id == "DarkOrb");
            // The 144 XP takes the new hero to level 2, which one of the notes announces.
            Assert.Contains(notes, x => x.Contains("You are now level 2."));
        }

        [Fact]
        public void AReplayWithARecruitedCompanionEndsWithoutSkipAndNamesHimInTheFeed()
        {
            NewGame();
            Scavenge("Sewers");
            OpenBuilding("Community Hall");
            Run("click Canvas/BuildingPanel/CommunityHallPanel/CompPanel/Viewport/Content/CompanionPanel(Clone)[0]/Button1");
            Run("click Canvas/BuildingPanel/BottomPanel/BackToTownButton");
            Run("click Canvas/TownPanel/BottomPanel/BackToMapButton");
            StartScavenge("Sewers");
            // Waits for the result panel instead of clicking Skip, so the whole feed is written
            // and Milo's skill use appears in it.
            Until("Canvas/ResultPanel");
            Assert.Contains("Milo used", Text("Canvas/DungeonPanel/BottomPanel/CombatFeedMask/Text"));
        }

        [Fact]
        public void DarkOrbEndsTheWaitWhileOneIsLeftAndTheAdEndsItToo()
        {
            NewGame();
            TravelTo("Sewers");
            Assert.Equal("Use Dark Orb (3)", Text(OrbButton + "/Text"));
            Run("click " + OrbButton);
            Assert.True(Active("Canvas/DungeonPanel"));
            // One orb of the starting 3 is spent, leaving 2 both in memory and in the save.
            Assert.Equal(2, Orbs());
            Assert.Equal(2, Saved().Inventory.Count(x => x.Id == "DarkOrb"));
            Run("click Canvas/DungeonPanel/BottomPanel/SkipButton");
            Assert.True(Active("Canvas/ResultPanel"));
            Run("click Canvas/ResultPanel/BottomPanel/BackToTownButton");
            Notes();

            // With no orbs left, the orb button does nothing. After 5 frames the wait panel is
            // still up and RealFinish is unchanged.
            Game.Player.Inventory.RemoveAll(x => x.Id == "DarkOrb");
            TravelTo("Sewers");
            var finish = Game.Player.WaitInfo.RealFinish;
            Run("click " + OrbButton);
            Run("frames 5");
            Assert.True(Active("Canvas/WaitPanel"));
            Assert.Equal(finish, Game.Player.WaitInfo.RealFinish);
            // The skip button then plays an ad, seen as an [ads] line in the console, and ends the
            // wait into the dungeon.
            Assert.Contains("[ads]", Printed(() => Run("click Canvas/WaitPanel/SkipTravelButton")));
            Assert.True(Active("Canvas/DungeonPanel"));
        }
    }
}
