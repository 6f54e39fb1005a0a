/*
 * Tests how touches, mouse input and taps are routed. Touches and the mouse lift, move and drop
 * items, and taps reach tap detectors, switches and open/close props. With no item under it, a
 * swipe scrolls the view. Each test boots a fresh location, builds its objects under an inactive
 * root and activates it before any input. ScrollX reads the scroll controller's x so tests can
 * check how far the view moved.
 */
using DRARITEC.Crafties.CameraControllers;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drag;
using DRARITEC.Crafties.Manipulation.Switch;
using DRARITEC.Crafties.Manipulation.Tap;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Manipulation
{
    /// <summary>
    /// Shares the "Engine" collection, so xUnit never runs these tests alongside the other engine
    /// tests.
    /// </summary>
    [Collection("Engine")]
    public class TouchTests
    {
        public TouchTests()
        {
            Location.Boot();
        }

        private static float ScrollX
        {
            // The scroll controller is found anew on each read, since every test boots a new
            // location.
            get { return Object.FindObjectOfType<ScrollController>().transform.position.x; }
        }

        [Fact]
        public void TouchOnItemLiftsDragsAndDropsIt()
        {
            var props = Scene.Root("PROPS");
            var item = Location.Item("Carrot", props, new Vector3(-2f, 0f, 0f));
            var hand = Location.Box("Hand", props, "Drag", new Vector3(2f, 0f, 0f)).AddComponent<DragDetector>();
            props.SetActive(true);
            MovableObject over = null, away = null;
            // The handlers record which item the hand reports in each event, for the asserts
            // below.
            hand.DragOverEvent += mo => over = mo;
            hand.DragAwayEvent += mo => away = mo;

            Location.Touch(TouchPhase.Began, item.transform.position, 10);
            Location.Touch(TouchPhase.Moved, new Vector3(2f, 0f, 0f));
            Assert.True(Vector3.Distance(new Vector3(2f, 0f, 0f), item.transform.position) < 1f);
            Assert.Same(item, over);
            Assert.Null(away);

            // A raw screen-space touch 5 pixels from the left edge, held for 10 frames, should
            // drag the item away from the hand and scroll the view left past -0.5.
            EngineHost.Touch(TouchPhase.Moved, new Vector2(5f, 360f));
            EngineHost.Step(10);
            Assert.Same(item, away);
            Assert.True(ScrollX < -0.5f);

            // The item is expected to land at depth 1.5 with physics back on, that is, with its
            // Rigidbody no longer kinematic.
            Location.Touch(TouchPhase.Ended, new Vector3(-6f, 1f, 0f), 20);
            Assert.Equal(1.5f, item.transform.position.z, 3);
            Assert.False(item.GetComponent<Rigidbody>().isKinematic);
        }

        [Fact]
        public void MouseDragMovesAnItem()
        {
            var props = Scene.Root("PROPS");
            var item = Location.Item("Carrot", props, new Vector3(-2f, 0f, 0f));
            props.SetActive(true);

            // The button is held on the item for 10 frames before moving, then released and left
            // for 20 frames so the drop completes.
            EngineHost.SetMouse(Location.Screen(item.transform.position), true);
            EngineHost.Step(10);
            EngineHost.SetMouse(Location.Screen(new Vector3(2f, 0f, 0f)), true);
            EngineHost.Step();
            Assert.True(Vector3.Distance(new Vector3(2f, 0f, 0f), item.transform.position) < 1f);

            EngineHost.SetMouse(Location.Screen(new Vector3(2f, 0f, 0f)), false);
            EngineHost.Step(20);
            Assert.Equal(1.5f, item.transform.position.z, 3);
            Assert.InRange(item.transform.position.x, 1.5f, 2.5f);
        }

        [Fact]
        public void QuickTapLeavesTheNextPickAtItsOwnTouch()
        {
            var props = Scene.Root("PROPS");
            Location.Item("Carrot", props, new Vector3(-2f, 0f, 0f));
            var log = Location.Item("Log", props, new Vector3(2f, 0f, 0f));
            // The log is rotated 30 degrees, so its position and its touch point differ.
            log.transform.eulerAngles = new Vector3(0f, 0f, 30f);
            props.SetActive(true);

            // Right after a quick tap at the carrot, picking the log is expected to use the log's
            // own touch and keep it on the positive x side, not pull it toward the earlier tap.
            Location.Tap(new Vector3(-2f, 0f, 0f));
            Location.Touch(TouchPhase.Began, log.transform.position, 10);

            Assert.True(log.transform.position.x > 0f);
        }

        [Fact]
        public void TapReachesTapDetectorsAndSwitches()
        {
            var props = Scene.Root("STATIC");
            var lamp = Scene.Child("Lamp", props);
            lamp.AddComponent<Animator>();
            var lampSwitch = lamp.AddComponent<AnimationOpenCloseSwitch>();
            // Only the lamp's button has a TapDetector. The cupboard's box at +2 has none and
            // relies on the OpenCloseController that Scene.Doors adds.
            Location.Box("Button", lamp, "Tap", new Vector3(-2f, 0f, 0f)).AddComponent<TapDetector>();
            var cupboard = Scene.Child("Cupboard", props);
            var doors = Scene.Doors(cupboard);
            Location.Box("Doors", cupboard, "Tap", new Vector3(2f, 0f, 0f));
            props.SetActive(true);
            bool? closed = null;
            // The callback records the closed flag the switch reports, for the assert below.
            lampSwitch.SwitchCallback += c => closed = c;

            Location.Tap(new Vector3(-2f, 0f, 0f));
            Location.Tap(new Vector3(2f, 0f, 0f));

            Assert.True(closed);
            Assert.True(lamp.GetComponent<Animator>().GetBool("Closed"));
            Assert.True(doors.IsOpened);
        }

        [Fact]
        public void WithNoCharacterPanelATapOnNothingAndADropOnAWidgetWork()
        {
            var props = Scene.Root("PROPS");
            var item = Location.Item("Carrot", props, new Vector3(-2f, 0f, 0f));
            props.SetActive(true);
            // With the character panel hidden, a tap on empty space and a drop onto a UI widget
            // should still leave the item on the scene at depth 1.5 near x = 2.
            GameObject.Find("UI Root/UIController/CharacterPanel").SetActive(false);
            Location.Widget("Button", GameObject.Find("UI Root"), new Vector3(2f, 0f, 0f));

            Location.Tap(new Vector3(0f, 2f, 0f));
            Location.Touch(TouchPhase.Began, item.transform.position, 10);
            Location.Touch(TouchPhase.Moved, new Vector3(2f, 0f, 0f));
            Location.Touch(TouchPhase.Ended, new Vector3(2f, 0f, 0f), 20);

            Assert.Equal(1.5f, item.transform.position.z, 3);
            Assert.InRange(item.transform.position.x, 1.5f, 2.5f);
        }

        [Fact]
        public void SwipeOnNothingScrolls()
        {
            // The finger moves 4 units left over nothing and is released after 3 frames; the view
            // is expected to scroll the other way, to x above 1.
            Location.Touch(TouchPhase.Began, new Vector3(3f, 0f, 0f));
            Location.Touch(TouchPhase.Moved, new Vector3(1f, 0f, 0f));
            Location.Touch(TouchPhase.Moved, new Vector3(-1f, 0f, 0f));
            Location.Touch(TouchPhase.Ended, new Vector3(-1f, 0f, 0f), 3);

            Assert.True(ScrollX > 1f);
        }
    }
}
