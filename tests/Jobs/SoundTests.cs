/*
 * Checks which music clip plays on each screen, and that each skill used in the replay plays its
 * cast sound. Console output is captured while the Sewers replay runs to the end. The skill names
 * in the combat feed are mapped to their SoundFxCast through the skill database, and that list
 * must equal the logged sound effects, in the same order.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using UnityEngine;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class SoundTests : GameTest
    {
        /// <summary>
        /// Name of the clip currently set on the music source.
        /// </summary>
        private static string Music => Find("SoundController/MusicSource").GetComponent<AudioSource>().clip.name;

        [Fact]
        public void MenuAndDungeonMusicPlayAndEachSkillUsedPlaysItsCastSound()
        {
            NewGame();
            Assert.Equal("Menu", Music);

            var output = Printed(() =>
            {
                StartScavenge("Sewers");
                Assert.Equal("DungeonNormal", Music);
                // Runs until the result panel, so every skill use is both in the feed and in the
                // captured output.
                Until("Canvas/ResultPanel", 60);
            });

            Assert.Equal("Menu", Music);
            var skills = BaseMonoBehaviour.Get<DatabaseController>().SkillDatabase.Skills;
            var feed = Text("Canvas/DungeonPanel/BottomPanel/CombatFeedMask/Text");
            // Each feed entry reads " used <color=...>name</color>.", and group 1 is the skill
            // name used to find its cast sound.
            var used = Regex.Matches(feed, @" used <color=[^>]*>(.*?)</color>\.").Cast<Match>()
                .Select(m => skills.First(x => x.Name == m.Groups[1].Value).SoundFxCast).ToList();
            var played = Regex.Matches(output, @"\[sound\] SoundFxSource plays (\S+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.NotEmpty(played);
            Assert.Equal(used, played);

            Run("click Canvas/ResultPanel/BottomPanel/BackToTownButton");
            Notes();
            // Rat Nest plays the boss track instead of the normal dungeon one.
            StartScavenge("Rat Nest");
            Assert.Equal("DungeonBoss", Music);
        }
    }
}
