using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melvania.Base.Structure;
using Melvania.Player;
using Melvania.RpgSimGame.Game;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melvania.Tests
{
    /// <summary>Loads the player's scene with the save in a temporary folder and drives it as a user does.</summary>
    public abstract class GameTest : IDisposable
    {
        protected const string Note = "Canvas/NotificationPanel/Panel/";
        protected const string Ok = "click " + Note + "OkButton";
        protected const string OrbButton = "Canvas/WaitPanel/BottomPanel/DarkOrbButton";

        protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "rpgsim-test-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("RPGSIM_SAVE_DIR", SaveDir);
            Store.Paid = false;
            Host.QuitRequested = false;
            Host.Errors.Clear();
            Host.LoadScene(SceneBuilder.Build);
        }

        protected static GameController Game => BaseMonoBehaviour.Get<GameController>();

        protected static string Run(string command) => ConsolePlayer.Run(command);

        protected static GameObject Find(string path) => ConsolePlayer.Find(path);

        protected static string Text(string path) => Find(path).GetComponent<UnityEngine.UI.Text>().text;

        /// <summary>The path of the object under the root whose NameText reads that name (a map node or a building).</summary>
        protected static string Named(string root, string name) => ConsolePlayer.PathOf(Host.ChildrenOf(Find(root))
            .First(x => Host.ChildrenOf(x).Any(c => c.name == "NameText" && c.GetComponent<TextMesh>().text == name)));

        protected static bool Active(string path) => ConsolePlayer.TryFind(path)?.activeInHierarchy == true;

        protected static void Until(string path, double seconds = 30) => Assert.StartsWith("reached", ConsolePlayer.Until(path, seconds));

        /// <summary>Menu, Start, the class at that index, a name, Start, then the three opening notes.</summary>
        protected static void NewGame(int classIndex = 0, string name = "Ash")
        {
            Until("Canvas/MenuPanel");
            Run("click Canvas/MenuPanel/BottomPanel/StartButton");
            Run($"click Canvas/StarterPanel/StartingClassScrollView/Viewport/StartingClassPanel/StartingClassHolder(Clone)[{classIndex}]");
            Run("type Canvas/StarterPanel/HeroNameInputField " + name);
            Run("click Canvas/StarterPanel/StartButton");
            for (var i = 0; i < 3; i++) Run(Ok);
        }

        /// <summary>The path of the map node (town or dungeon) showing that name.</summary>
        protected static string Node(string name) => Named("_Map", name);

        /// <summary>From the map: a tap on the dungeon and Travel; the wait starts.</summary>
        protected static void TravelTo(string dungeon)
        {
            Run("tap " + Node(dungeon));
            Run("click Canvas/MapPanel/TravelToDungeonButton");
        }

        /// <summary>From the map: travel to the dungeon and end the wait with a Dark Orb; the DungeonPanel replays the run.</summary>
        protected static void StartScavenge(string dungeon)
        {
            TravelTo(dungeon);
            Run("click " + OrbButton);
            Until("Canvas/DungeonPanel");
        }

        /// <summary>A whole scavenge, skipped to the result, then Back and OK on every note.</summary>
        protected static void Scavenge(string dungeon)
        {
            StartScavenge(dungeon);
            Run("click Canvas/DungeonPanel/BottomPanel/SkipButton");
            Run("click Canvas/ResultPanel/BottomPanel/BackToTownButton");
            Notes();
        }

        /// <summary>From the map or the town: the town, a tap on the building, and OK on its first-visit note.</summary>
        protected static void OpenBuilding(string name)
        {
            if (Active("Canvas/MapPanel")) Run("click Canvas/MapPanel/GoToTownButton");
            Run("tap " + Named("TownController", name));
            if (Active("Canvas/NotificationPanel")) Run(Ok);
        }

        /// <summary>The texts of the notes shown one after another, each closed by OK.</summary>
        protected static List<string> Notes()
        {
            var notes = new List<string>();
            while (Active("Canvas/NotificationPanel") && notes.Count < 10)
            {
                notes.Add(Text(Note + "Text"));
                Run(Ok);
            }

            return notes;
        }

        protected static string Printed(Action action)
        {
            var console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }

            return printed.ToString();
        }

        protected static RpgSimGame.Entity.Player Saved() => BaseMonoBehaviour.Get<SaveController>().Load();

        protected static int Orbs() => Game.Player.Inventory.Count(x => x.Id == "DarkOrb");

        public void Dispose()
        {
            if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
            Assert.Empty(Host.Errors);
        }
    }
}
