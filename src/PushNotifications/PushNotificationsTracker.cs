using UnityEngine;
using Notifications;

namespace PushNotifications
{
    /// <summary>
    /// Hands the game's notifications to the device's notification service.
    /// </summary>
    public class PushNotificationsTracker : MonoBehaviour
    {
        /// <summary>
        /// The device's service needs no start-up here.
        /// </summary>
        public void Init()
        {
        }

        public void ScheduleNotification(PushNotificationData data)
        {
            if (data == null)
                return;
            NotificationService.Schedule(data.DefId, data.Timestamp, data.Caption, data.Description, data.Priority);
        }
    }
}
