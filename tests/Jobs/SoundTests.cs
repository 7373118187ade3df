using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using UnityEngine;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class SoundTests : Jobs11To20Test
    {
        private static string Music => Find("SoundController/MusicSource").GetComponent<AudioSource>().clip.name;

        [Fact]
        public void MenuAndDungeonMusicPlayAndEachSkillUsedPlaysItsCastSound()
        {
            NewGame();
            Assert.Equal("Menu", Music);

            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                StartScavenge("Sewers");
                Assert.Equal("DungeonNormal", Music);
                Until("Canvas/ResultPanel", 60);
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Equal("Menu", Music);
            var skills = BaseMonoBehaviour.Get<DatabaseController>().SkillDatabase.Skills;
            var feed = Find("Canvas/DungeonPanel/BottomPanel/CombatFeedMask/Text").GetComponent<UnityEngine.UI.Text>().text;
            var used = Regex.Matches(feed, @" used <color=[^>]*>(.*?)</color>\.").Cast<Match>()
                .Select(m => skills.First(x => x.Name == m.Groups[1].Value).SoundFxCast).ToList();
            var played = Regex.Matches(output.ToString(), @"\[sound\] SoundFxSource plays (\S+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.NotEmpty(played);
            Assert.Equal(used, played);

            Run("click Canvas/ResultPanel/BottomPanel/BackToTownButton");
            while (Active("Canvas/NotificationPanel")) Run(Ok);
            StartScavenge("Rat Nest");
            Assert.Equal("DungeonBoss", Music);
        }
    }
}
