using UnityEngine;
using Xunit;

namespace Tests.UI
{
    [Collection("Engine")]
    public class SliderToggleTests
    {
        private int _changes;

        public SliderToggleTests()
        {
            EngineHost.Reset();
            Ui.MakeCamera();
        }

        /// <summary>A 200 x 40 toggle at y whose foreground widget's alpha shows the value.</summary>
        private UISliderToggle MakeToggle(float y, int group = 0)
        {
            var go = Ui.Box("Toggle", 0f, y, 200f, 40f);
            var foreground = new GameObject("Foreground").AddComponent<UIWidget>();
            foreground.transform.parent = go.transform;
            foreground.width = 200;
            foreground.height = 40;
            var toggle = go.AddComponent<UISliderToggle>();
            toggle.Foreground = foreground.gameObject;
            toggle.Group = group;
            toggle.OnChange.Add(new EventDelegate(() => _changes++));
            return toggle;
        }

        [Fact]
        public void TapFlipsAndNotifies()
        {
            var toggle = MakeToggle(0f);
            Ui.Tap(0f, 0f);
            EngineHost.Step(5);

            Assert.True(toggle.Value);
            Assert.Equal(1, _changes);
            Assert.Equal(1f, toggle.Foreground.GetComponent<UIWidget>().alpha);
        }

        [Fact]
        public void SlideSetsValueAndReleaseSnaps()
        {
            var toggle = MakeToggle(0f);
            var foreground = toggle.Foreground.GetComponent<UIWidget>();
            Ui.Touch(TouchPhase.Began, -90f, 0f);
            Ui.Touch(TouchPhase.Moved, 40f, 0f);

            Assert.Equal(0.7f, foreground.alpha, 3);
            Assert.False(toggle.Value);
            Assert.Equal(0, _changes);

            Ui.Touch(TouchPhase.Ended, 40f, 0f);
            EngineHost.Step(5);

            Assert.True(toggle.Value);
            Assert.Equal(1f, foreground.alpha);
            Assert.Equal(1, _changes);
        }

        [Fact]
        public void GroupKeepsOneOn()
        {
            var first = MakeToggle(100f, 1);
            var second = MakeToggle(-100f, 1);
            Ui.Tap(0f, 100f);
            Ui.Tap(0f, -100f);

            Assert.False(first.Value);
            Assert.True(second.Value);
        }

        [Fact]
        public void WithoutOnChangeTheReceiverGetsTheMessage()
        {
            var go = Ui.Box("Toggle", 0f, 0f, 200f, 40f);
            go.AddComponent<UIWidget>();
            var toggle = go.AddComponent<UISliderToggle>();
            var receiver = new GameObject("Receiver").AddComponent<Receiver>();
            TestUtils.Set(toggle, "_eventReceiver", receiver.gameObject);
            Ui.Tap(0f, 0f);

            Assert.True(toggle.Value);
            Assert.Equal(1, receiver.Count);
        }

        public class Receiver : MonoBehaviour
        {
            public int Count;

            private void OnSliderChange()
            {
                Count++;
            }
        }
    }
}
