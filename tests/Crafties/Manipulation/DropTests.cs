/*
 * Tests how a dropped item finds its place: a slot that takes and releases an item, an item
 * dropped on another item that changes its state, items that float on water, and items refused by
 * where they land that go back to their slot. Each test boots a location with a carrot at (-2, 0,
 * 0) and activates the PROPS root once its objects exist.
 */
using DRARITEC.Crafties;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.Spawn;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Manipulation
{
    [Collection("Engine")]
    public class DropTests
    {
        private readonly GameObject _props;
        private readonly MovableObject _carrot;

        public DropTests()
        {
            Location.Boot();
            _props = Scene.Root("PROPS");
            _carrot = Location.Item("Carrot", _props, new Vector3(-2f, 0f, 0f));
        }

        private SlotDropDetector Shelf(GameObject child = null)
        {
            // The shelf slot stands at (2, 0), right of the carrot, and takes CanBePlacedToHand
            // items; a child given here is parented at local zero, so after a step the shelf holds
            // it.
            var shelf = Location.Slot<SlotDropDetector>("Shelf", Scene.Child("Table", _props), ItemType.CanBePlacedToHand);
            shelf.transform.position = new Vector3(2f, 0f, 0f);
            if (child != null) child.transform.SetParent(shelf.transform, false);
            return shelf;
        }

        [Fact]
        public void SlotAcceptsAndAttachesThenLetsGo()
        {
            var shelf = Shelf();
            _props.SetActive(true);
            InteractiveDropObject accepted = null;
            MovableObject rejected = null;
            shelf.Accepted += (slot, mo) => accepted = slot;
            shelf.OnSlotRejectedCallback += (slot, mo) => rejected = mo;

            // An accepted drop raises Accepted, then parents the carrot to the slot at the slot's
            // exact position and marks it attached.
            Location.Drag(_carrot.transform.position, shelf.transform.position);
            Assert.Same(shelf, accepted);
            Assert.Same(_carrot, shelf.AttachedMovableObject);
            Assert.Same(shelf.transform, _carrot.transform.parent);
            Assert.Equal(shelf.transform.position, _carrot.transform.position);
            Assert.True(_carrot.IsAttached);

            // Dragging the carrot away raises the rejected callback and unparents it to the scene
            // root instead of returning it to PROPS.
            Location.Drag(shelf.transform.position, new Vector3(-3f, 1f, 0f));
            Assert.Same(_carrot, rejected);
            Assert.Null(shelf.AttachedMovableObject);
            Assert.Null(_carrot.transform.parent);
        }

        [Fact]
        public void ItemOnItemChangesStateByTheRules()
        {
            var bowl = Location.Item("Bowl", _props, new Vector3(2f, 0f, 0f));
            var contents = bowl.gameObject.AddComponent<StatesContainer>();
            var salad = Scene.Child("Salad", bowl.gameObject);
            TestUtils.Set(contents, "_state", "Default");
            TestUtils.Set(contents, "_states", new[] { salad });
            _props.SetActive(true);

            // Dropping the carrot on the bowl consumes it and switches the bowl's container to
            // Salad, which activates the child of that name.
            Location.Drag(_carrot.transform.position, bowl.transform.position);

            Assert.Equal("Salad", contents.CurrentState);
            Assert.True(salad.activeSelf);
            Assert.True(_carrot.IsDestroying);
        }

        [Fact]
        public void ItemInWaterFloats()
        {
            // Boot gives a flat float curve, and this linear one from 0 to 1 replaces it.
            Object.FindObjectOfType<MovableObjectSpawner>().FloatAnimation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            // The lake box at (0, -3), scaled 10 by 2, covers x -5 to 5 and y -4 to -2, so both
            // drops below land in it.
            Location.Box("Lake", null, "Water", new Vector3(0f, -3f, 0f)).transform.localScale = new Vector3(10f, 2f, 1f);
            Location.Box("CantBePlaced", null, "Static", new Vector3(-4f, 2f, 1f));
            var bowl = Location.Item("Bowl", _props, new Vector3(2f, 2f, 0f));
            _props.SetActive(true);

            Location.Drag(_carrot.transform.position, new Vector3(1f, -3f, 0f));
            Location.Drag(bowl.transform.position, new Vector3(-2f, -3f, 0f));

            // A floating item is parented to a FloatSlot made from the floating effect prefab, and
            // the carrot settles at z -0.5; dragging it over the CantBePlaced box still leaves it
            // in that slot.
            Assert.True(_carrot.InWater);
            Assert.Equal("FloatSlot", _carrot.transform.parent.name);
            Assert.Equal(-0.5f, _carrot.transform.position.z, 3);
            Location.Drag(_carrot.transform.position, new Vector3(-4f, 2f, 0f));
            Assert.Equal("FloatSlot", _carrot.transform.parent.name);
            Assert.Equal(0f, bowl.transform.parent.localPosition.y);
        }

        [Fact]
        public void RefusedItemGoesBackToItsSlot()
        {
            var shelf = Shelf(_carrot.gameObject);
            var pedestal = Scene.Child("Pedestal", _props);
            pedestal.AddComponent<AcceptedItemWithStateController>();
            Location.Slot<SlotDropDetector>("Top", pedestal, ItemType.CanBePlacedToHand);
            // The CantBePlaced box sits behind the pedestal at local z 1, and the step lets the
            // shelf attach the carrot before the drag.
            Location.Box("CantBePlaced", pedestal, "Static", new Vector3(0f, 0f, 1f));
            _props.SetActive(true);
            EngineHost.Step();
            Assert.Same(_carrot, shelf.AttachedMovableObject);

            Location.Drag(shelf.transform.position, pedestal.transform.position);

            // The pedestal refuses the carrot, so it goes back to the shelf at the shelf's
            // position.
            Assert.Same(_carrot, shelf.AttachedMovableObject);
            Assert.Equal(shelf.transform.position, _carrot.transform.position);
        }

        [Fact]
        public void AnItemDroppedOnTheCharacterPanelThatItsSlotWontTakeBackGoesBackToItsPlace()
        {
            var shelf = Shelf(_carrot.gameObject);
            // The shelf now takes only characters, so it would refuse the carrot it holds if the
            // carrot were dropped on it.
            shelf.AcceptedFlags = ItemType.Character;
            _props.SetActive(true);
            // The widget sits over the screen point of (-2, 2), so the release lands on the
            // character panel and not in the world.
            Location.Widget("Background", GameObject.Find("UI Root/UIController/CharacterPanel"), new Vector3(-2f, 2f, 0f));
            EngineHost.Step();
            DropType? dropped = null;
            _carrot.OnDragFinishedCallback += (mo, info) => dropped = info.Type;

            Location.Drag(shelf.transform.position, new Vector3(-2f, 2f, 0f));

            // A drop on the panel is reported as NotFound, and the carrot still returns to within
            // 0.01 of the shelf.
            Assert.Equal(DropType.NotFound, dropped);
            Assert.True(Vector3.Distance(shelf.transform.position, _carrot.transform.position) < 0.01f);
        }
    }
}
