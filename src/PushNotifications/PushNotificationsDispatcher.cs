/*
 * A persistent singleton that initializes the scene's PushNotificationsTracker on Start and then
 * schedules the "push_24_hours" notification from PushNotificationsDef.
 */
using System;
using UnityEngine;

namespace PushNotifications
{
	public class PushNotificationsDispatcher : MonoBehaviour
	{
		private static PushNotificationsDispatcher _instance;

		private PushNotificationsTracker _notificationsTracker;

		private const bool _activeLog = true;

		/// <summary>
		/// The lookup is cached once found; while no tracker exists, every access repeats
		/// FindObjectOfType.
		/// </summary>
		private PushNotificationsTracker notificationsTracker
		{
			get
			{
				if (_notificationsTracker == null)
				{
					_notificationsTracker = FindObjectOfType<PushNotificationsTracker>();
				}
				return _notificationsTracker;
			}
		}

		private void Create24hNotification()
		{
			string id = "push_24_hours";
			if (notificationsTracker != null)
			{
				Log("[PushNotificationsDispatcher] create 24h notification");
				notificationsTracker.ScheduleNotification(PushNotificationsDef.instance.GetNotification(id));
			}
			else
			{
				Log("[PushNotificationsDispatcher] Cant schedule " + id + " notification, because notificationsTracker is null");
			}
		}

		private void Awake()
		{
			// Later copies are disabled and destroyed, so only the first instance survives scene
			// loads and runs Start.
			if (_instance != null)
			{
				enabled = false;
				Destroy(gameObject);
			}
			else
			{
				_instance = this;
				DontDestroyOnLoad(gameObject);
			}
		}

		private void Start()
		{
			// Init runs before scheduling, and it is skipped when there is no tracker.
			notificationsTracker?.Init();
			Create24hNotification();
		}

		private void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
