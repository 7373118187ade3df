using System.Collections.Generic;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Ui;
using Xunit;

namespace Melvania.Tests.Jobs
{
    public class NotificationTests : Jobs11To20Test
    {
        private const string Panel = "Canvas/NotificationPanel/Panel/";

        [Fact]
        public void NotesQueueShowOneAtATimeAndOkOrCancelRunTheirAction()
        {
            Until("Canvas/MenuPanel");
            Run("click Canvas/MenuPanel/BottomPanel/StartButton");
            Run("click Canvas/StarterPanel/StartingClassScrollView/Viewport/StartingClassPanel/StartingClassHolder(Clone)[0]");
            Run("type Canvas/StarterPanel/HeroNameInputField Ash");
            Run("click Canvas/StarterPanel/StartButton");
            Assert.StartsWith("<size=50>My journey has begun!", Text(Panel + "Text"));
            Assert.False(Active(Panel + "Image"));
            Run(Ok);
            Assert.StartsWith("The town has some places", Text(Panel + "Text"));
            Assert.True(Active(Panel + "Image"));
            Run(Ok);
            Assert.StartsWith("I saw some deserted places", Text(Panel + "Text"));
            Assert.False(Active(Panel + "CancelButton"));
            Run(Ok);
            Assert.False(Active("Canvas/NotificationPanel"));

            // No panel of the game asks a question yet, so the actions are given here.
            var ran = new List<string>();
            var notes = BaseMonoBehaviour.Get<NotificationController>();
            notes.Show("First?", showCancel: true, okButtonText: "Yes", cancelButtonText: "No", onOk: () => ran.Add("ok 1"), onCancel: () => ran.Add("cancel 1"));
            notes.Show("Second", onOk: () => ran.Add("ok 2"), onCancel: () => ran.Add("cancel 2"));
            Assert.Equal("First?", Text(Panel + "Text"));
            Assert.Equal("No", Text(Panel + "CancelButton/Text"));
            Run("click " + Panel + "CancelButton");
            Assert.Equal("Second", Text(Panel + "Text"));
            Assert.False(Active(Panel + "CancelButton"));
            Run(Ok);
            Assert.Equal(new[] { "cancel 1", "ok 2" }, ran);
            Assert.False(Active("Canvas/NotificationPanel"));
        }
    }
}
