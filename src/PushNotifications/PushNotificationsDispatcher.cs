using System;
using UnityEngine;

namespace PushNotifications
{
	public class PushNotificationsDispatcher : MonoBehaviour
	{
		private static PushNotificationsDispatcher _instance;

		private PushNotificationsTracker _notificationsTracker;

		private const bool _activeLog = true;

		private PushNotificationsTracker notificationsTracker
		{
			get
			{
				if (_notificationsTracker == null)
				{
					_notificationsTracker = UnityEngine.Object.FindObjectOfType<PushNotificationsTracker>();
				}
				return _notificationsTracker;
			}
		}

		/// <summary>
		/// If the tracker is missing, the notification is only logged and never scheduled.
		/// </summary>
		private void Create24hNotification()
		{
			string text = "push_24_hours";
			if (notificationsTracker != null)
			{
				Log("[PushNotificationsDispatcher] create 24h notification");
				notificationsTracker.ScheduleNotification(PushNotificationsDef.instance.GetNotification(text));
			}
			else
			{
				Log("[PushNotificationsDispatcher] Cant schedule " + text + " notification, because notificationsTracker is null");
			}
		}

		/// <summary>
		/// A second dispatcher is disabled before Destroy, so its Start never runs and the
		/// notification is not scheduled twice.
		/// </summary>
		private void Awake()
		{
			if (_instance != null)
			{
				base.enabled = false;
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				_instance = this;
				UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			}
		}

		private void Start()
		{
			// The tracker is initialised before anything is scheduled on it.
			notificationsTracker?.Init();
			Create24hNotification();
		}

		private void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
