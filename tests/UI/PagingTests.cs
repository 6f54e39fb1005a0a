using CharEditor;
using UnityEngine;
using Xunit;

namespace Tests.UI
{
    [Collection("Engine")]
    public class PagingTests
    {
        private readonly Transform _view;
        private readonly UICenterOnChild _pages;

        /// <summary>Three pages 300 apart in a scroll view, centred on the first.</summary>
        public PagingTests()
        {
            EngineHost.Reset();
            Ui.MakeCamera();
            _view = new GameObject("View").AddComponent<UIScrollView>().transform;
            _pages = new GameObject("Grid").AddComponent<UICenterOnChild>();
            _pages.transform.parent = _view;
            for (int i = 0; i < 3; i++)
            {
                new GameObject("Page" + i).transform.parent = _pages.transform;
                _pages.transform.GetChild(i).localPosition = new Vector3(300f * i, 0f, 0f);
            }
        }

        [Fact]
        public void SwipePagesAndShortDragDoesNot()
        {
            var swipe = Ui.Box("SwipeArea", 0f, 0f, 1280f, 400f).AddComponent<UIScrollOnSwipe>();
            swipe.CenterOnChild = _pages;

            Ui.Swipe(200f, 0f, 0f);
            Assert.Equal(-300f, _view.localPosition.x);

            Ui.Swipe(0f, 200f, 0f);
            Ui.Swipe(0f, 30f, 0f);
            Assert.Equal(0f, _view.localPosition.x);
        }

        [Fact]
        public void ButtonsPage()
        {
            var buttons = new GameObject("Buttons").AddComponent<ButtonScrollView>();
            buttons._scrollViewGrid = _pages;
            var left = Ui.Box("Left", -500f, -300f, 100f, 100f).AddComponent<UIButton>();
            var right = Ui.Box("Right", 500f, -300f, 100f, 100f).AddComponent<UIButton>();
            left.onClick.Add(new EventDelegate(buttons.ScrollToLeftClick));
            right.onClick.Add(new EventDelegate(buttons.ScrollToRightClick));

            Ui.Tap(500f, -300f);
            Ui.Tap(500f, -300f);
            Assert.Equal(-600f, _view.localPosition.x);

            Ui.Tap(-500f, -300f);
            Assert.Equal(-300f, _view.localPosition.x);
        }
    }
}
