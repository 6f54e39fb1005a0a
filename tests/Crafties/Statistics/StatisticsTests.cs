/*
 * Checks that stats events reach both the IxroLix log and the GoogleAnalyticsV3 hit list, and that
 * a purchase start time goes out as Unix seconds. Events are read back as strings: IxroLix events
 * from EngineHost log lines, and Google Analytics hits from the component's Hits collection.
 */
using System.Linq;
using System.Text.RegularExpressions;
using DRARITEC.Crafties.CharEditor;
using DRARITEC.Crafties.Statistics;
using Tests.Crafties.InApp;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Statistics
{
    [Collection("Engine")]
    public class StatisticsTests
    {
        public StatisticsTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void EventsReachIxroLixAndGoogleAnalytics()
        {
            Scene.Boot();
            // After Boot FirstRun is already false, yet the login and registration events must
            // still have been sent.
            Assert.False(Scene.Container.Resolve<StatsCollector>().FirstRun);
            Assert.Contains("IxroLix event: LOGIN 0 {}", EngineHost.LogLines);
            var ga = Object.FindObjectOfType<GoogleAnalyticsV3>();
            Assert.Contains("session start", ga.Hits);
            Assert.Contains("event UI/REGISTRATION", ga.Hits);

            Scene.Location("LOC_Garden", new string[0], null);
            Scene.SwitchTo("LOC_Garden");
            // ItemTap takes a GameObject and reports its name, Carrot, to both senders.
            Scene.Container.Resolve<StatsCollector>().ItemTap(new GameObject("Carrot"));

            Assert.Contains("screen LOC_Garden", ga.Hits);
            Assert.Contains("event Items/ITEM_TAP/Carrot", ga.Hits);
            Assert.Contains(EngineHost.LogLines, line => line.StartsWith("IxroLix event: SCENE_START") && line.Contains("LOC_Garden"));
            Assert.Contains(EngineHost.LogLines, line => line.StartsWith("IxroLix event: ITEM_TAP") && line.Contains("Carrot"));
        }

        [Fact]
        public void AnEditorToolPickedBeforeAnyCharacterIsSent()
        {
            Scene.Boot();
            var ga = Object.FindObjectOfType<GoogleAnalyticsV3>();

            // No character exists before this tool choice, and the event must still go out with
            // the tool name.
            Scene.Container.Resolve<StatsCollector>().EditorToolSelected(ToolType.Eraser);

            Assert.Contains("event Editor/EDITOR_TOOL", ga.Hits);
            Assert.Contains(EngineHost.LogLines, line => line.StartsWith("IxroLix event: EDITOR_TOOL") && line.Contains("Eraser"));
        }

        [Fact]
        public void APurchaseStartTimeIsTheUnixTimeWhateverTheDevicesTimeZone()
        {
            Scene.Boot();
            // TZ is set to a zone far from UTC and the runtime's cached zone is cleared, so local
            // time is hours off UTC when the purchase event is made.
            var zone = System.Environment.GetEnvironmentVariable("TZ");
            System.Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            System.TimeZoneInfo.ClearCachedData();
            try
            {
                var now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                Scene.Container.Resolve<StatsCollector>().StartPurchase(new InAppTests.Product("com.example.game.island"));

                var line = EngineHost.LogLines.Last(l => l.StartsWith("IxroLix event: START_PURCHASE"));
                var sent = long.Parse(Regex.Match(line, "\"purchaseStartTime\":(\\d+)").Groups[1].Value);
                // The value must be within five seconds of the UTC clock read just before; a
                // local-time stamp in Tokyo would be nine hours off, far outside this window.
                Assert.InRange(sent, now - 5, now + 5);
            }
            finally
            {
                // The old TZ is put back, and a null value removes the variable; clearing the
                // cache again lets other tests see the usual zone.
                System.Environment.SetEnvironmentVariable("TZ", zone);
                System.TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
