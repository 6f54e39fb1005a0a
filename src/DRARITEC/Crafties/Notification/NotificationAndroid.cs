/*
 * Copies the set fields into a LocalNotification and passes it to the Android service, keeping it
 * so RemoveNotification can cancel it by id.
 */
using DRARITEC.NotificationAndroid;

namespace DRARITEC.Crafties.Notification
{
	public class NotificationAndroid : Notification
	{
		LocalNotification _notification;

		public override void Create()
		{
			_notification = new LocalNotification();
			_notification.Title = Title;
			_notification.Message = Message;
			_notification.Sound = Sound;
			_notification.Time = Time;

			NotificationAndroidService.Create(_notification);
		}

		public override void RemoveNotification()
		{
			// Create must run first, since _notification is only assigned there.
			NotificationAndroidService.CancelScheduledNotification(_notification.NotificationId);
		}
	}
}
