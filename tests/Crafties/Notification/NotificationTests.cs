/*
 * Checks the reminders scheduled after a fresh boot and a restart: five times spaced 0, 1, 2, 6
 * and 29 days from the first. The first must fall between 9 and 20 o'clock, 23.9 to 36 hours
 * ahead, and no message may keep its raw REMINDER_ key.
 */
using System;
using System.Linq;
using DRARITEC.NotificationAndroid;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Notification
{
    [Collection("Engine")]
    public class NotificationTests
    {
        public NotificationTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void RemindersComeAfterOneTwoThreeSevenAndThirtyDaysInDaytime()
        {
            var now = DateTime.Now;
            Scene.Boot();
            Scene.Restart();

            var times = NotificationAndroidService.Scheduled.Select(n => n.Time).ToArray();
            // Offsets from the first reminder, so with the first a day out they fall on days 1, 2,
            // 3, 7 and 30.
            Assert.Equal(new[] { 0d, 1, 2, 6, 29 }, times.Select(t => (t - times[0]).TotalDays));
            Assert.InRange(times[0].Hour, 9, 20);
            Assert.InRange((times[0] - now).TotalHours, 23.9, 36);
            Assert.DoesNotContain(NotificationAndroidService.Scheduled, n => n.Message.StartsWith("REMINDER_"));
        }
    }
}
