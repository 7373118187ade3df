// Stands in for the UTNotifications plugin (device push notifications): prints what it is asked.
using System;

namespace UTNotifications
{
    public class Manager
    {
        public static Manager Instance { get; } = new Manager();

        public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
        {
            return true;
        }

        public void ScheduleNotification(DateTime triggerDateTime, string title, string text)
        {
            Console.WriteLine("[notification] at " + triggerDateTime.ToString("yyyy-MM-dd HH:mm:ss") + ": " + title + " - " + text);
        }

        public void CancelAllNotifications()
        {
            Console.WriteLine("[notification] all cancelled");
        }
    }
}
