/*
 * A ScriptableObject loaded lazily from Resources that stores notification entries in the
 * inspector and turns one, by id, into a ready PushNotificationData.
 */
using DraviBex.Utils;
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

namespace PushNotifications
{
	[CreateAssetMenu(fileName = "PushNotificationsDef", menuName = "Settings/PushNotificationsDef")]
	public class PushNotificationsDef : ScriptableObject
	{
		private static PushNotificationsDef _instance;

		private const string _path = "PushNotificationsDef";

		public static PushNotificationsDef instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load<PushNotificationsDef>(_path);
				}
				if (_instance == null)
				{
					Debug.LogError("Can't load PushNotificationsDef resource");
				}
				return _instance;
			}
		}

		private const bool activeLog = true;

		[SerializeField]
		private List<NotificationInfo> _notificationsInfo = new List<NotificationInfo>();

		/// <summary>
		/// Matches ids with ordinal string equality and uses the first hit. The timestamp is now
		/// plus delay seconds, so a delay of 86400 points 24 hours ahead. Caption and description
		/// are localized when this is called, not when the entry is stored.
		/// </summary>
		public PushNotificationData GetNotification(string id)
		{
			NotificationInfo notificationInfo = _notificationsInfo.Find((NotificationInfo x) =>
			{
				return string.Equals(x.id, id);
			});
			if (notificationInfo != null)
			{
				return new PushNotificationData
				{
					DefId = notificationInfo.id,
					Timestamp = DateTimeUtils.TotalSeconds(DateTime.Now.AddSeconds(notificationInfo.delay)),
					Caption = ScriptLocalization.Get(notificationInfo.captionKey),
					Description = ScriptLocalization.Get(notificationInfo.descriptionKey),
					Priority = notificationInfo.priority
				};
			}
			// An unknown id logs an error and yields null.
			Debug.LogError("[PushNotificationsDef] Can't find notification with id: " + id);
			return null;
		}
	}
}
