using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.UI
{
    [Collection("Engine")]
    public class CountdownAndDotsTests
    {
        public CountdownAndDotsTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void CountdownDrainsTheFillAndFiresOnce()
        {
            var go = new GameObject("Countdown");
            go.SetActive(false);
            var fill = go.AddComponent<UISprite>();
            fill.type = UIBasicSprite.Type.Filled;
            var countdown = go.AddComponent<UISliderCountdown>();
            int fired = 0;
            TestUtils.Set(countdown, "_fg", go);
            TestUtils.Set(countdown, "_timer", 0.5f);
            TestUtils.Set(countdown, "onChange", new List<EventDelegate> { new EventDelegate(() => fired++) });
            go.SetActive(true);

            countdown.StartCountdown();
            EngineHost.Step(15);
            Assert.InRange(fill.fillAmount, 0.4f, 0.6f);
            Assert.Equal(0, fired);

            EngineHost.Step(30);
            Assert.Equal(0f, fill.fillAmount);
            Assert.Equal(1, fired);
        }

        [Fact]
        public void DotsArePlacedAndTheActiveOneFollowsThePanel()
        {
            var bar = new GameObject("Bar");
            bar.SetActive(false);
            var scrollBar = bar.AddComponent<UIDotScrollBar>();
            var dot = new GameObject("Dot").AddComponent<UISprite>();
            dot.width = 8;
            var active = new GameObject("Active").AddComponent<UISprite>();
            TestUtils.Set(scrollBar, "_inactiveDot", dot);
            TestUtils.Set(scrollBar, "_activeDot", active);
            TestUtils.Set(scrollBar, "_distance", 10f);
            bar.SetActive(true);

            scrollBar.Initialize(3);
            var dots = bar.GetComponentsInChildren<UISprite>().Select(s => s.transform.localPosition.x);
            Assert.Equal(new[] { -10f, 0f, 10f }, dots);
            Assert.False(dot.enabled);

            // A width of 3 x 10 + 8, across a panel 230 + 70 wide moved 300 to the left.
            scrollBar.UpdateScrollbar(230f, -300f);
            Assert.Equal(9f, active.transform.localPosition.x, 4);

            // A second call clones the template again, and its dots are shown.
            scrollBar.Initialize(2);
            Assert.Equal(5, bar.GetComponentsInChildren<UISprite>().Count(s => s.enabled));
            Assert.False(dot.enabled);
        }
    }
}
