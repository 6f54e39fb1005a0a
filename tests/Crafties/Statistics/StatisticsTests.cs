using DRARITEC.Crafties.Statistics;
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
            Assert.False(Scene.Container.Resolve<StatsCollector>().FirstRun);
            Assert.Contains("IxroLix event: LOGIN 0 {}", EngineHost.LogLines);
            var ga = Object.FindObjectOfType<GoogleAnalyticsV3>();
            Assert.Contains("session start", ga.Hits);
            Assert.Contains("event UI/REGISTRATION", ga.Hits);

            Scene.Location("LOC_Garden", new string[0], null);
            Scene.SwitchTo("LOC_Garden");
            Scene.Container.Resolve<StatsCollector>().ItemTap(new GameObject("Carrot"));

            Assert.Contains("screen LOC_Garden", ga.Hits);
            Assert.Contains("event Items/ITEM_TAP/Carrot", ga.Hits);
            Assert.Contains(EngineHost.LogLines, line => line.StartsWith("IxroLix event: SCENE_START") && line.Contains("LOC_Garden"));
            Assert.Contains(EngineHost.LogLines, line => line.StartsWith("IxroLix event: ITEM_TAP") && line.Contains("Carrot"));
        }
    }
}
