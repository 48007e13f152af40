using UnityEngine;
using UnityEngine.Notifications;

namespace PushNotifications
{
    /// <summary>
    /// Hands the game's notifications to the device's notification service.
    /// </summary>
    public class PushNotificationsTracker : MonoBehaviour
    {
        private bool _inited;

        public void Init()
        {
            _inited = true;
        }

        public void ScheduleNotification(PushNotificationData data)
        {
            if (data == null)
                return;
            if (!_inited)
                Init();
            NotificationService.Schedule(data.DefId, data.Timestamp, data.Caption, data.Description, data.Priority);
        }
    }
}
