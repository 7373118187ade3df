/*
 * Walks the starter panel from the menu. It lists four classes, refuses to start without a class
 * or without a name, and starts once both are given. A started game lands on the map in Haven with
 * the chosen class and name and is saved at once. Its three opening notes appear in order before
 * the notification panel closes.
 */
using System.Linq;
using Melvania.Player;
using UnityEngine;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class NewGameTests : GameTest
    {
        private const string Starter = "Canvas/StarterPanel/";

        [Fact]
        public void StartNeedsAClassAndANameThenShowsTheNotesAndTheMapAndSaves()
        {
            Until("Canvas/MenuPanel");
            Run("click Canvas/MenuPanel/BottomPanel/StartButton");
            var holders = Host.ChildrenOf(Find(Starter + "StartingClassScrollView/Viewport/StartingClassPanel"));
            Assert.Equal(new[] { "Soldier", "Priest", "Doctor", "Student" }, holders.Select(x => Text(ConsolePlayer.PathOf(x) + "/Name")));

            // A name without a class is refused. The later type command gives no text, so a class
            // without a name is refused too. Neither attempt creates a player or a save.
            Run("type " + Starter + "HeroNameInputField Bea");
            Run("click " + Starter + "StartButton");
            // Holder index 2 is Doctor, the third class listed.
            Run($"click {Starter}StartingClassScrollView/Viewport/StartingClassPanel/StartingClassHolder(Clone)[2]");
            Run("type " + Starter + "HeroNameInputField");
            Run("click " + Starter + "StartButton");
            Assert.True(Active("Canvas/StarterPanel"));
            Assert.Null(Game.Player);
            Assert.Null(Saved());

            Run("type " + Starter + "HeroNameInputField Bea");
            Run("click " + Starter + "StartButton");
            Assert.True(Active("Canvas/MapPanel"));
            // EntityName holds the class name and NickName the typed name.
            Assert.Equal(("Doctor", "Bea", "Haven"), (Game.Player.Hero.EntityName, Game.Player.Hero.NickName, Game.Player.CurrentTown));
            Assert.Equal("Bea", Saved().Hero.NickName);
            foreach (var opening in new[] { "My journey has begun!", "half wracked hotel", "deserted places" })
            {
                Assert.Contains(opening, Text(Note + "Text"));
                Run(Ok);
            }

            Assert.False(Active("Canvas/NotificationPanel"));
        }
    }
}
