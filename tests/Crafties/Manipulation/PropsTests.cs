/*
 * Tests interactive props end to end by building each prop in code rather than loading it from a
 * scene. Each test places its prop under the shared inactive PROPS root and hands private fields
 * to the components by name through TestUtils.Set. It then activates the root, so every object
 * wakes at once and already wired. Input follows as taps, split touches and drags at the world
 * points where the props stand. The test then asserts on open flags, slot attachments, container
 * states, animator parameters and positions.
 */
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Controllers.OpenClose;
using DRARITEC.Crafties.Manipulation.Controllers.PaintedObjects;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.Manipulation.Switch;
using DRARITEC.Crafties.Manipulation.Tap;
using DRARITEC.Crafties.Spawn;
using Assets.Scripts.Manipulation.Drop;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Manipulation
{
    /// <summary>
    /// xUnit runs test classes of one collection one after another, so these tests never overlap
    /// with other "Engine" tests on the shared engine state.
    /// </summary>
    [Collection("Engine")]
    public class PropsTests
    {
        /// <summary>
        /// Left and Right sit 6 units apart on the x axis, and the tests tap and drag at these same
        /// points to reach whatever prop or item was placed there.
        /// </summary>
        private static readonly Vector3 Left = new Vector3(-3f, 0f, 0f);
        private static readonly Vector3 Right = new Vector3(3f, 0f, 0f);
        /// <summary>
        /// Inactive root for the test's props and most items; each test fills it and calls
        /// SetActive(true) only after all fields are set.
        /// </summary>
        private readonly GameObject _props;

        public PropsTests()
        {
            // xUnit builds a new instance per test, so every test starts from a freshly booted
            // location.
            Location.Boot();
            // Scene.Root returns the object already inactive, so components added beneath it do
            // not wake before their private fields are filled in.
            _props = Scene.Root("PROPS");
        }

        private GameObject Prop(string name, Vector3 position)
        {
            var prop = Scene.Child(name, _props);
            // The world position is set after parenting, so it holds whatever the root's transform
            // is.
            prop.transform.position = position;
            return prop;
        }

        /// <summary>An open/close prop: the switch animates it, the controller opens it.</summary>
        private static AnimationOpenCloseSwitch Switch(string name, GameObject parent)
        {
            // Each switch gets its own child object and Animator, so a test can read the Closed
            // flag of the needle, the arm or the lever separately.
            var go = Scene.Child(name, parent);
            go.AddComponent<Animator>();
            return go.AddComponent<AnimationOpenCloseSwitch>();
        }

        [Fact]
        public void LockerAndTrashCanOpenAndClose()
        {
            // The locker stands at Left and the trash can at Right, so a tap or drop at either
            // point addresses only one of them.
            var locker = Prop("Locker", Left);
            var lockerDoors = Scene.Doors(locker);
            var controller = locker.AddComponent<LockerController>();
            // Two tap boxes stand for the door's closed and opened states; after the first tap the
            // test expects the closed one to be disabled.
            var closedDoor = Location.Box("Closed", locker, "Tap").GetComponent<Collider>();
            var openDoor = Location.Box("Open", locker, "Tap").GetComponent<Collider>();
            TestUtils.Set(controller, "_closedDoorColliders", new[] { closedDoor });
            TestUtils.Set(controller, "_openedDoorColliders", new[] { openDoor });
            // The controller is given an empty array of door slots instead of leaving the field
            // unset.
            TestUtils.Set(controller, "_doorSlotDropDetectors", new SlotDropDetector[0]);
            // The shelf's accept flag is expected to follow the doors: on while they are open, off
            // once they close again.
            var shelf = Location.Slot<SlotDropDetector>("Shelf", locker, ItemType.CanBePlacedToHand);
            var can = Prop("TrashCan", Right);
            var canDoors = Scene.Doors(can);
            var trash = can.AddComponent<ForestTrashCanController>();
            var slot = Location.Slot<GarbageSlotDropDetector>("Bin", can, ItemType.Garbage);
            // The bin accepts containers of type CanBeClear, the same type the bowl's
            // StatesContainer gets below. Dropping the bowl therefore empties it and leaves the
            // bowl itself in place.
            TestUtils.Set(slot, "_acceptingContainers", StatesContainerType.CanBeClear);
            TestUtils.Set(trash, "_slot", slot);
            Location.Box("Lid", can, "Drag");
            // The bowl at (0, 2, 0) and the plain garbage at (0, -2, 0) lie between the two props,
            // away from both tap points.
            var bowl = Location.Item("Bowl", _props, new Vector3(0f, 2f, 0f));
            var leftovers = bowl.gameObject.AddComponent<StatesContainer>();
            TestUtils.Set(leftovers, "_state", "Leftovers");
            TestUtils.Set(leftovers, "_containerType", StatesContainerType.CanBeClear);
            var garbage = Location.Item("Garbage", _props, new Vector3(0f, -2f, 0f));
            _props.SetActive(true);

            Location.Tap(Left);
            Assert.True(lockerDoors.IsOpened);
            Assert.True(shelf.AcceptEnabled);
            Assert.False(closedDoor.enabled);
            Location.Tap(Left);
            Assert.False(lockerDoors.IsOpened);
            Assert.False(shelf.AcceptEnabled);

            // The drag is split into Began, Moved and Ended so the can can be checked mid-drag:
            // its doors should open while the bowl hovers over it and close on release.
            Location.Touch(TouchPhase.Began, bowl.transform.position, 10);
            Location.Touch(TouchPhase.Moved, Right);
            Assert.True(canDoors.IsOpened);
            Location.Touch(TouchPhase.Ended, Right, 20);
            Assert.False(canDoors.IsOpened);
            Assert.True(leftovers.IsEmptyOrDefault);
            Assert.False(bowl.IsDestroying);
            // Garbage with no StatesContainer is expected to be destroyed by the bin, unlike the
            // bowl.
            Location.Drag(garbage.transform.position, Right);
            Assert.True(garbage.IsDestroying);
        }

        [Fact]
        public void PhonographPlaysRecord()
        {
            var phonograph = Prop("Phonograph", Right);
            phonograph.AddComponent<Animator>();
            phonograph.AddComponent<SingleActionAnimationController>();
            // The controller reaches the turntable slot, the two switches and the melody object
            // only through the fields set below.
            var controller = phonograph.AddComponent<PhonographController>();
            var turntable = Location.Slot<SlotDropDetector>("Turntable", phonograph, ItemType.CanBePlacedToHand);
            var needle = Switch("Needle", phonograph);
            var arm = Switch("Arm", phonograph);
            var melody = Scene.Child("Melody", phonograph);
            TestUtils.Set(controller, "_slot", turntable);
            TestUtils.Set(controller, "_animNeedlePlay", needle);
            TestUtils.Set(controller, "_animNeedleCenter", arm);
            TestUtils.Set(controller, "_melodySound", melody);
            Location.Box("Horn", phonograph, "Drag");
            // The handle sits 2 units below the horn; the taps below aim at Right shifted down by
            // 2 to hit it rather than the horn's drag box.
            Location.Box("Handle", phonograph, "Tap", new Vector3(0f, -2f, 0f));
            var record = Location.Item("Record", _props, Left);
            _props.SetActive(true);

            // The record is dragged from Left onto the turntable. The arm stays open while the
            // record is carried and is expected to close only once it is dropped and attached.
            Location.Touch(TouchPhase.Began, Left, 10);
            Location.Touch(TouchPhase.Moved, Right);
            Assert.False(arm.Closed);
            Location.Touch(TouchPhase.Ended, Right, 20);
            Assert.Same(record, turntable.AttachedMovableObject);
            Assert.True(arm.Closed);

            // The first tap on the handle should start playback, shown by an active melody object
            // and a closed needle; the second tap should stop it again.
            Location.Tap(Right + Vector3.down * 2f);
            Assert.True(melody.activeSelf);
            Assert.True(needle.Closed);
            Location.Tap(Right + Vector3.down * 2f);
            Assert.False(melody.activeSelf);
        }

        [Fact]
        public void RailroadRunsAndItsSwitchChangesTheLights()
        {
            var railroad = Prop("Railroad", Vector3.zero);
            var road = railroad.AddComponent<RailroadController>();
            // Both controllers share the one lever through their _openClose fields, so a single
            // tap drives the train and the signal together.
            var lights = railroad.AddComponent<RailRoadSwitchController>();
            var lever = Switch("Lever", railroad);
            // The knob carries the TapDetector at Left, so taps at Left flip the lever.
            Location.Box("Knob", lever.gameObject, "Tap", Left).AddComponent<TapDetector>();
            var signal = Scene.Child("Signal", railroad).AddComponent<StatesContainer>();
            TestUtils.Set(signal, "_state", "Red");
            var train = Scene.Child("Train", railroad).AddComponent<SplineWalker>();
            // Four spline points come from i % 2 * 4 for x and the integer division i / 2 * 2 for
            // y. That gives (0,0), (4,0), (0,2) and (4,2) for i = 0 to 3.
            var points = new Transform[4];
            for (var i = 0; i < 4; i++)
            {
                points[i] = Scene.Child("Point", railroad).transform;
                points[i].position = new Vector3(i % 2 * 4f, i / 2 * 2f, 0f);
            }
            TestUtils.Set(train, "_points", points);
            TestUtils.Set(road, "_openClose", lever);
            TestUtils.Set(lights, "_openClose", lever);
            TestUtils.Set(lights, "_container", signal);
            // Each slot is named after the road field it fills, so the same string sets the field
            // and later finds the child through transform.Find.
            foreach (var name in new[] { "_trainSlot", "_firstWagonSlot", "_secondWagonSlot" })
            {
                var slot = Location.Slot<TrainSlotDropDetector>(name, train.gameObject, ItemType.CanBePlacedToHand);
                TestUtils.Set(slot, "_sw", train);
                TestUtils.Set(road, name, slot);
            }
            Location.Item("Engine", train.transform.Find("_trainSlot").gameObject, Vector3.zero);
            Location.Item("Wagon", train.transform.Find("_firstWagonSlot").gameObject, Vector3.zero);
            // Only the second wagon is kept, to check below that it moves up once the first
            // wagon's slot is emptied.
            var second = Location.Item("Wagon", train.transform.Find("_secondWagonSlot").gameObject, Vector3.zero);
            _props.SetActive(true);
            // One frame runs after activation, before the first tap.
            EngineHost.Step();

            // The first tap should set the train moving, checked by a changed position one second
            // later, and turn the signal from "Red" to "Green".
            Location.Tap(Left);
            var position = train.transform.position;
            EngineHost.StepSeconds(1f);
            Assert.NotEqual(position, train.transform.position);
            Assert.Equal("Green", signal.CurrentState);

            // The second tap should stop the train, so its position stays put over the next
            // second, and the signal should go back to "Red".
            Location.Tap(Left);
            position = train.transform.position;
            EngineHost.StepSeconds(1f);
            Assert.Equal(position, train.transform.position);
            Assert.Equal("Red", signal.CurrentState);

            var first = train.transform.Find("_firstWagonSlot").GetComponent<TrainSlotDropDetector>();
            // Rejecting the first wagon is expected to leave its slot holding the second wagon.
            first.Reject();
            Assert.Same(second, first.AttachedMovableObject);
        }

        [Fact]
        public void HeapIsDugThenPlanted()
        {
            var heap = Prop("Heap", Right).AddComponent<HeapController>();
            var bed = Location.Slot<SlotDropDetector>("Bed", heap.gameObject, ItemType.CanBePlacedToHand);
            Location.Item("Shovel", _props, Left);
            var seed = Location.Item("Seed", _props, new Vector3(0f, 2f, 0f));
            _props.SetActive(true);

            // The shovel is dragged from Left onto the heap to dig it. Only then is the seed
            // expected to plant it and attach to the bed slot.
            Location.Drag(Left, Right);
            Assert.Equal(HeapState.Digged, heap.HeapState);
            Location.Drag(seed.transform.position, Right);
            Assert.Equal(HeapState.Planted, heap.HeapState);
            Assert.Same(seed, bed.AttachedMovableObject);
        }

        [Fact]
        public void BathFloatsWhatIsPutIn()
        {
            var bath = Prop("Bath", Right);
            bath.AddComponent<BathController>();
            var water = Location.Slot<SlotDropDetector>("Water", bath, ItemType.CanBePlacedToHand);
            var floating = water.gameObject.AddComponent<FloatingSlotAnimator>();
            // The floating animator starts disabled; the drop onto the water is what should turn
            // it on.
            floating.enabled = false;
            var carrot = Location.Item("Carrot", _props, Left);
            // The spawner gets a linear curve that rises from 0 to 1 over one second.
            Object.FindObjectOfType<MovableObjectSpawner>().FloatAnimation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            _props.SetActive(true);

            Location.Drag(Left, Right);
            Assert.True(floating.enabled);
            // The bob rises over the curve's second and starts from the bottom again.
            var height = water.transform.localPosition.y;
            // Right after the drop the bob is expected to be strictly inside the curve, neither at
            // its start nor at its end.
            Assert.InRange(height, 0.01f, 0.99f);
            EngineHost.StepSeconds(1f);
            // One second is a whole period of the curve, so the height should match to 3 decimals.
            Assert.Equal(height, water.transform.localPosition.y, 3);
            // Dragging the carrot back out of the water should disable the animator again.
            Location.Drag(Right, Left);
            Assert.False(floating.enabled);
        }

        [Fact]
        public void SpongeCleansDirtAndGoesBack()
        {
            var dirt = Prop("Dirt", Right);
            dirt.AddComponent<StaticObject>();
            var spot = Location.Slot<DirtController>("Spot", dirt, ItemType.WashItems);
            // The cleaning time is 1 second, and the test steps 2.5 seconds, well past it.
            TestUtils.Set(spot, "_timeForClean", 1f);
            TestUtils.Set(spot, "_graphicObject", Scene.Child("Stain", dirt));
            var sponge = Location.Item("Sponge", _props, Left);
            _props.SetActive(true);

            Location.Drag(Left, Right);
            Assert.Same(sponge, spot.AttachedMovableObject);
            EngineHost.StepSeconds(2.5f);

            // Unity's overloaded == treats a destroyed object as null, whereas Assert.Null would
            // only see the C# reference, which is still set.
            Assert.True(dirt == null);
            // After cleaning, the sponge is expected to be unparented and back where it was picked
            // up.
            Assert.Null(sponge.transform.parent);
            Assert.Equal(Left, sponge.transform.position);
        }

        [Fact]
        public void WateringCanPoursAndFlowerPotGrows()
        {
            var pot = Prop("FlowerPot", Right);
            var growth = pot.AddComponent<Animator>();
            var flower = pot.AddComponent<FlowerInPotController>();
            // The controller is pointed at the pot's own Animator, whose "Grow" parameter the test
            // reads.
            TestUtils.Set(flower, "_animator", growth);
            // The soil slot accepts only items of type WateringCan.
            TestUtils.Set(flower, "_slot", Location.Slot<AnimationSlotDropDetector>("Soil", pot, ItemType.WateringCan));
            var can = Location.Item("WateringCan", _props, Left);
            Scene.Child("Spout", can.gameObject).AddComponent<Animator>();
            can.gameObject.AddComponent<SingleActionAnimationController>();
            var water = can.gameObject.AddComponent<LiquidContainer>();
            TestUtils.Set(water, "_state", "Water");
            can.gameObject.AddComponent<WateringCanController>();
            _props.SetActive(true);

            // A single drop should both set "Grow" on the pot and empty the can's water state.
            Location.Drag(Left, Right);
            Assert.True(growth.GetBool("Grow"));
            Assert.True(water.IsEmptyOrDefault);
            // After 1.5 seconds the can is expected to be unparented and back at Left.
            EngineHost.StepSeconds(1.5f);
            Assert.Null(can.transform.parent);
            Assert.Equal(Left, can.transform.position);
        }

        [Fact]
        public void SurfboardInWaterCarriesRider()
        {
            var board = Location.Item("Surfboard", _props, Vector3.zero);
            // Stretching the board's collision to 3 on x gives a default unit BoxCollider a
            // half-width of 1.5, so the drag at x = 1.2 below still starts on the board.
            board.transform.Find("Collision").localScale = new Vector3(3f, 1f, 1f);
            // The board is marked as in water before the scene wakes.
            board.InWater = true;
            board.gameObject.AddComponent<SerfController>();
            var deck = Location.Slot<SlotDropDetector>("Deck", board.gameObject, ItemType.Pet);
            var chick = Location.Item("PET_Chick", _props, Left);
            _props.SetActive(true);
            EngineHost.Step();

            // Dropping the chick on the board's centre should attach it to the deck and make the
            // board reroute drags to it.
            Location.Drag(Left, Vector3.zero);
            Assert.Same(chick, deck.AttachedMovableObject);
            Assert.Same(chick, board.RerouteMovableObject);

            // The drag starts on the board, yet the chick is expected to leave: the deck empties,
            // the reroute clears and the board stays at the origin.
            Location.Drag(new Vector3(1.2f, 0f, 0f), Right);
            Assert.Null(deck.AttachedMovableObject);
            Assert.Null(board.RerouteMovableObject);
            Assert.Equal(Vector3.zero, board.transform.position);
        }

        [Fact]
        public void RollerTakesPaintAndPaintsMixing()
        {
            var roller = Location.Item("Roller", _props, Left);
            roller.gameObject.AddComponent<RollerPainter>();
            var rollerController = roller.gameObject.AddComponent<RollerController>();
            TestUtils.Set(rollerController, "_stateContainer", roller.gameObject.AddComponent<StatesContainer>());
            TestUtils.Set(rollerController, "_colorContainer", Paint(roller));
            var pot = Location.Item("PaintPot", _props, Vector3.zero);
            // The paint pot holds pure blue and the fence starts at yellow (1, 1, 0).
            TestUtils.Set(pot.gameObject.AddComponent<ColorsController>(), "_color", Color.blue);
            Location.Box("Rim", pot.gameObject, "Drag");
            var fence = Location.Item("Fence", _props, Right);
            var fencePaint = Paint(fence);
            fencePaint.Color = new Color(1f, 1f, 0f);
            Location.Box("Boards", fence.gameObject, "Drag");
            _props.SetActive(true);

            // One touch carries the roller from Left over the pot at the origin to the fence, then
            // rubs it 0.2 further before release. Pick up, load and paint all happen in a single
            // gesture.
            Location.Touch(TouchPhase.Began, Left, 10);
            Location.Touch(TouchPhase.Moved, Vector3.zero);
            Location.Touch(TouchPhase.Moved, Right);
            Location.Touch(TouchPhase.Moved, Right + new Vector3(0.2f, 0f, 0f));
            Location.Touch(TouchPhase.Ended, Right, 20);

            // The roller should end up colored with the pot's blue, and the fence with the mixed
            // color asserted next.
            Assert.True(rollerController.isColored);
            Assert.Equal(Color.blue, rollerController.Color);
            Assert.Equal(new Color(0f, 0.5f, 0f, 1f), fencePaint.Color);
        }

        private static ColorContainer Paint(MovableObject item)
        {
            // The ColorContainer lives on its own "Paint" child; its _mat field gets a separate
            // "Surface" child that carries a renderer with a material.
            var paint = Scene.Child("Paint", item.gameObject).AddComponent<ColorContainer>();
            var surface = Scene.Child("Surface", item.gameObject);
            // "Diffuse" is a built-in Unity shader, so Shader.Find returns it without project
            // assets.
            surface.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
            TestUtils.Set(paint, "_mat", surface);
            return paint;
        }

        [Fact]
        public void NestLaysEggAndHatchesChick()
        {
            // Both prefabs gain an Animator before the scene wakes.
            Location.Prefab("Egg").gameObject.AddComponent<Animator>();
            Location.Prefab("PET_Chick").gameObject.AddComponent<Animator>();
            var nest = Prop("Nest", Right);
            var controller = nest.AddComponent<AglaiaNestController>();
            var straw = Location.Slot<SlotDropDetector>("Straw", nest, ItemType.Character);
            // ItemType values are combined as flags, so the egg place accepts both Food and Pet
            // items, which covers the egg and then the chick.
            var eggPlace = Location.Slot<EggSlotDropDetector>("EggPlace", nest, ItemType.Food | ItemType.Pet);
            // The egg place is moved 2 units below the nest, clear of the straw slot.
            eggPlace.transform.position = Right + Vector3.down * 2f;
            TestUtils.Set(controller, "_nestSlot", straw);
            TestUtils.Set(controller, "_eggSlot", eggPlace);
            // Egg creation is set to 1 second, and the test steps 1.2 seconds, past it.
            TestUtils.Set(controller, "_eggCreatingTime", 1f);
            var aglaia = Location.Item<CharacterMovableObject>("CHA_Aglaia", _props, Left);
            var animator = Scene.Child("Body", aglaia.gameObject).AddComponent<Animator>();
            var brooding = aglaia.gameObject.AddComponent<AglaiaAnimationController>();
            TestUtils.Set(brooding, "_mouth", Location.Slot<MouthSlotDropDetector>("Mouth", aglaia.gameObject, ItemType.Food));
            _props.SetActive(true);

            // Dropping Aglaia on the straw should attach her and switch her body to Brooding.
            Location.Drag(Left, Right);
            Assert.Same(aglaia, straw.AttachedMovableObject);
            Assert.Equal(CharacterBodyState.Brooding, brooding.BodyState);
            EngineHost.StepSeconds(1.2f);
            Assert.True(animator.GetBool("EggCreating"));

            // The test moves the body animator into the state itself and steps one frame. The egg
            // is expected in the egg place after that frame.
            animator.Play("Base Layer.Brooding.EggCreating");
            EngineHost.Step();
            var egg = eggPlace.AttachedMovableObject;
            Assert.Equal("Egg", egg.name);
            EngineHost.StepSeconds(1.2f);
            Assert.True(animator.GetBool("ChickCreating"));

            // The same is done for the chick state: the egg should start destroying and a
            // "PET_Chick" should take its place.
            animator.Play("Base Layer.Brooding.ChickCreating");
            EngineHost.Step();
            Assert.True(egg.IsDestroying);
            Assert.Equal("PET_Chick", eggPlace.AttachedMovableObject.name);
        }
    }
}
