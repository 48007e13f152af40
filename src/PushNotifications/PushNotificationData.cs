namespace PushNotifications
{
    public class PushNotificationData
    {
        public string DefId;

        /// <summary>
        /// When it fires, in seconds since 1970.
        /// </summary>
        public long Timestamp;

        public string Caption;

        public string Description;

        public int Priority;
    }
}
