/*
 * Persistent scene object that initializes the Android notification service on Awake and schedules
 * reminder notifications. Each AddNotification overload creates an Android notification, sets only
 * the given fields and calls Create.
 */
using System;
using DRARITEC.Crafties.InApp;
using DRARITEC.Crafties.Notification;
using DRARITEC.NotificationAndroid;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRARITEC.Crafties.Notification
{
	public class NotificationManager : SceneObject
	{
		#region Fields

		[SerializeField]
		NotificationInfo[] _notificationInfos;

		#endregion

		#region Dependencies

		[Dependency]
		public InAppPurchaseManager InAppManager { private get; set; }

		#endregion

		/// <summary>
		/// Awake runs Init, so each awakening replaces any earlier scheduled notifications with a
		/// fresh reminder set.
		/// </summary>
		public override void Awake()
		{
			base.Awake();
			DontDestroyOnLoad(this);
			Init();
		}

		public void Init()
		{
			NotificationAndroidService.Init();
			InitReminder();
			Debug.Log("NotificationManager Inited");
		}

		public void InitReminder()
		{
			// Picks five messages from the first NotificationInfo's Descriptions. Random.Range
			// with int bounds returns 0 to 2, so that array needs at least three entries.
			var notifications = new [] {Localization.Get(_notificationInfos[0].Descriptions[UnityEngine.Random.Range(0, 3)]),
				Localization.Get(_notificationInfos[0].Descriptions[UnityEngine.Random.Range(0, 3)]),
				Localization.Get(_notificationInfos[0].Descriptions[UnityEngine.Random.Range(0, 3)]),
				Localization.Get(_notificationInfos[0].Descriptions[UnityEngine.Random.Range(0, 3)]),
				Localization.Get(_notificationInfos[0].Descriptions[UnityEngine.Random.Range(0, 3)])};

			var pushTime = DateTime.Now;
			// Times from 21:00 to 08:59 move into the 9 o'clock hour, keeping the minutes. At
			// 22:30, (22+3)%24 is 1 and 12-1 is 11, giving 09:30 the next day. At 08:10, (8+3)%24
			// is 11 and |12-11| is 1, giving 09:10.
			if (pushTime.Hour >= 21 || pushTime.Hour < 9)
			{
				pushTime = pushTime.AddHours(Math.Abs(12 - (pushTime.Hour + 3) % 24));
			}

			// Existing schedules are cleared first so repeated calls do not stack reminders; the
			// five are then set 1, 2, 3, 7 and 30 days after pushTime.
			Notification.RemoveAllNotification();
			AddNotification(notifications[0], pushTime.AddDays(1));
			AddNotification(notifications[1], pushTime.AddDays(2));
			AddNotification(notifications[2], pushTime.AddDays(3));
			AddNotification(notifications[3], pushTime.AddDays(7));
			AddNotification(notifications[4], pushTime.AddDays(30));
		}

		private Notification CreateNotification()
		{
			return new NotificationAndroid();
		}

		public void AddNotification(string message)
		{
			var notification = CreateNotification();
			notification.Message = message;
			notification.Create();
		}

		public void AddNotification(string message, DateTime dateTime)
		{
			var notification = CreateNotification();
			notification.Message = message;
			notification.Time = dateTime;
			notification.Create();
		}

		public void AddNotification(string title, string message)
		{
			var notification = CreateNotification();
			notification.Title = title;
			notification.Message = message;
			notification.Create();
		}

		public void AddNotification(string title, string message, DateTime dateTime)
		{
			var notification = CreateNotification();
			notification.Title = title;
			notification.Message = message;
			notification.Time = dateTime;
			notification.Create();
		}

		public void RemoveAllNotifications()
		{
			Notification.RemoveAllNotification();
		}
	}
}
