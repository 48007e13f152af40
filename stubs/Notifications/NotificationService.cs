// Stand-in for the device's notification service: keeps what is scheduled, one per id (scheduling
// the same id again replaces it); nothing is shown.
using System.Collections.Generic;
using UnityEngine;

namespace Notifications
{
    public static class NotificationService
    {
        public class Notification { public string Id, Title, Text; public long FireTime; public int Priority; }

        public static readonly Dictionary<string, Notification> Scheduled = new Dictionary<string, Notification>();

        public static void Schedule(string id, long fireTime, string title, string text, int priority)
        {
            Scheduled[id] = new Notification { Id = id, FireTime = fireTime, Title = title, Text = text, Priority = priority };
            Debug.Log("Notification scheduled: " + id + " at " + fireTime + ": " + title);
        }
    }
}
