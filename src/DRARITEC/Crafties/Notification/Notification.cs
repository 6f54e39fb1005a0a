/*
 * Base for notifications: callers set the fields, which only subclasses can read, then call
 * Create. RemoveAllNotification cancels all scheduled notifications through the Android service.
 */
using System;
using DRARITEC.NotificationAndroid;

namespace DRARITEC.Crafties.Notification
{
	public abstract class Notification
	{
		public string Title { protected get; set; }

		public string Message { protected get; set; }

		public DateTime Time { protected get; set; }

		public string Sound { protected get; set; }

		public abstract void Create();

		public static void RemoveAllNotification()
		{
			NotificationAndroidService.CancelAllScheduledNotifications();
		}

		public abstract void RemoveNotification();
	}
}
