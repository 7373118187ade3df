/*
 * Checks the notification queue. The opening notes of a new game come one at a time; only the
 * second has an image, and the third has no cancel button. Two notes are then shown directly
 * through NotificationController and queue in order. Each button runs only its own note's action
 * and moves on to the next note, so the run list ends as cancel 1 then ok 2.
 */
using System.Collections.Generic;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Ui;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class NotificationTests : GameTest
    {
        [Fact]
        public void NotesQueueShowOneAtATimeAndOkOrCancelRunTheirAction()
        {
            Until("Canvas/MenuPanel");
            Run("click Canvas/MenuPanel/BottomPanel/StartButton");
            Run("click Canvas/StarterPanel/StartingClassScrollView/Viewport/StartingClassPanel/StartingClassHolder(Clone)[0]");
            Run("type Canvas/StarterPanel/HeroNameInputField Ash");
            Run("click Canvas/StarterPanel/StartButton");
            Assert.StartsWith("<size=50>My journey has begun!", Text(Note + "Text"));
            // The first opening note has no image, and the second one does.
            Assert.False(Active(Note + "Image"));
            Run(Ok);
            Assert.StartsWith("The town has some places", Text(Note + "Text"));
            Assert.True(Active(Note + "Image"));
            Run(Ok);
            Assert.StartsWith("I saw some deserted places", Text(Note + "Text"));
            Assert.False(Active(Note + "CancelButton"));
            Run(Ok);
            Assert.False(Active("Canvas/NotificationPanel"));

            // No panel of the game asks a question yet, so the actions are given here.
            var ran = new List<string>();
            var notes = BaseMonoBehaviour.Get<NotificationController>();
            // Custom button texts and the cancel button apply only to this note. The second note
            // uses the defaults and shows no cancel button, even though it is given an onCancel
            // action.
            notes.Show("First?", showCancel: true, okButtonText: "Yes", cancelButtonText: "No", onOk: () => ran.Add("ok 1"), onCancel: () => ran.Add("cancel 1"));
            notes.Show("Second", onOk: () => ran.Add("ok 2"), onCancel: () => ran.Add("cancel 2"));
            // The second Show does not replace the first: the first stays on screen until it is
            // answered.
            Assert.Equal("First?", Text(Note + "Text"));
            Assert.Equal("No", Text(Note + "CancelButton/Text"));
            Run("click " + Note + "CancelButton");
            Assert.Equal("Second", Text(Note + "Text"));
            Assert.False(Active(Note + "CancelButton"));
            Run(Ok);
            // Cancel on the first note ran only its cancel action, and OK on the second ran only
            // its ok action.
            Assert.Equal(new[] { "cancel 1", "ok 2" }, ran);
            Assert.False(Active("Canvas/NotificationPanel"));
        }
    }
}
