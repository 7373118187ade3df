/*
 * Follows the start of the game. The first splash screen fades with menu music playing, gives way
 * to the second, and then the menu appears. After a new game, a reload opens on the map with the
 * saved hero and six building icons. After a scavenge has started, a reload resumes the wait panel
 * and the town icons are still built.
 */
using System.Linq;
using Melvania.Player;
using UnityEngine;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class StartTests : GameTest
    {
        [Fact]
        public void IntroFadesWithMenuMusicThenTheMenuOrTheSavedMapOrWait()
        {
            Run("frames 15");
            Assert.True(Active("Canvas/IntroPanel/SplashScreen1"));
            Assert.False(Active("Canvas/IntroPanel/SplashScreen2"));
            // At frame 15 the splash image is partly faded, with alpha between 0.2 and 0.8.
            Assert.InRange(Find("Canvas/IntroPanel/SplashScreen1/Image").GetComponent<UnityEngine.UI.Image>().color.a, 0.2f, 0.8f);
            Assert.False(Active("Canvas/MenuPanel"));
            Assert.Equal("Menu", Find("SoundController/MusicSource").GetComponent<AudioSource>().clip.name);
            // 90 more frames reach the second splash screen.
            Run("frames 90");
            Assert.True(Active("Canvas/IntroPanel/SplashScreen2"));
            Assert.False(Active("Canvas/IntroPanel/SplashScreen1"));
            Until("Canvas/MenuPanel");
            Assert.False(Active("Canvas/IntroPanel/SplashScreen2"));

            NewGame();
            Host.LoadScene(SceneBuilder.Build);
            Until("Canvas/MapPanel");
            Assert.Equal("Ash", Game.Player.Hero.NickName);
            Assert.Equal("You are in:\nHaven", Text("Canvas/MapPanel/CurrentTownText"));
            // The six building icons under TownController are built even while the map is showing.
            Assert.Equal(6, Host.ChildrenOf(Find("TownController")).Count(x => x.name == "BuildingIcon(Clone)"));

            TravelTo("Sewers");
            Host.LoadScene(SceneBuilder.Build);
            Until("Canvas/WaitPanel");
            Assert.Equal("Scavenging Sewers", Text("Canvas/WaitPanel/TopPanel/DestinationText"));
            Assert.Equal(6, Host.ChildrenOf(Find("TownController")).Count(x => x.name == "BuildingIcon(Clone)"));
        }
    }
}
