using System;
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

        internal static string Text(string path) => Find(path).GetComponent<UnityEngine.UI.Text>().text;

        /// <summary>The path of the object under the root whose NameText reads that name (a map node or a building).</summary>
        internal static string Named(string root, string name) => ConsolePlayer.PathOf(Host.ChildrenOf(Find(root))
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
            for (var i = 0; i < 3; i++) Run("click Canvas/NotificationPanel/Panel/OkButton");
        }

        public void Dispose()
        {
            if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
            Assert.Empty(Host.Errors);
        }
    }
}
