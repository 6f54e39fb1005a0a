/*
 * Notification whose Create and RemoveNotification do nothing.
 */
namespace DRARITEC.Crafties.Notification
{
	class NotificationDefault : Notification
	{
		public override void Create()
		{
		}

		public override void RemoveNotification()
		{
		}
	}
}
