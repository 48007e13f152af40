/*
 * A serializable push notification entry: id, priority, delay in seconds and localization keys.
 */
using System;
using UnityEngine;

namespace PushNotifications
{
	[Serializable]
	public class NotificationInfo
	{
		public string id;

		public int priority;

		public long delay;

		[Space]
		public string captionKey;

		public string descriptionKey;

		public NotificationInfo()
		{
		}
	}
}
