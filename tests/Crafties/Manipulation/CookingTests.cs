/*
 * Tests the cooking props: a burner lit from its knob, and a pan, saucepan, jar, oven, skewer and
 * plate that turn or consume the food dropped on them. Each test builds its objects under the
 * PROPS root, sets their private fields by name through TestUtils.Set, and only then activates the
 * root. Drops and taps go through Location, which turns world points into touches fed over frames.
 */
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Switch;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.State;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Manipulation
{
    [Collection("Engine")]
    public class CookingTests
    {
        /// <summary>
        /// The burner stands at (3, 0) and its ring slot at (3, 0, 0.5), so a tap at (3, -2) hits
        /// the knob box alone and never the ring or what stands on it.
        /// </summary>
        private static readonly Vector3 Knob = new Vector3(3f, -2f, 0f);
        private readonly GameObject _props;

        public CookingTests()
        {
            Location.Boot();
            _props = Scene.Root("PROPS");
        }

        /// <summary>A burner at (3, 0) lit by a tap on its knob, with what stands on it.</summary>
        private BurnerController Burner(Component pot = null)
        {
            // The fire starts inactive, so an active Fire child shows that the burner has been
            // lit.
            var burner = Scene.Child("Burner", _props);
            burner.transform.position = new Vector3(3f, 0f, 1f);
            var controller = burner.AddComponent<BurnerController>();
            var ring = Location.Slot<ConsumeSlotDropDetector>("Ring", burner, ItemType.CanBePlacedOnFire);
            TestUtils.Set(controller, "_slot", ring);
            var fire = Scene.Child("Fire", burner);
            fire.SetActive(false);
            TestUtils.Set(controller, "_effect", fire);
            Location.Box("Knob", burner, "Tap").transform.position = Knob;
            // SetParent with false keeps the pot's local position, which is zero from Dish, so the
            // pot sits exactly on the ring.
            if (pot != null) pot.transform.SetParent(ring.transform, false);
            return controller;
        }

        private T Dish<T>(string name, Vector3 position, ItemType accepted) where T : DishController
        {
            // The dish's Bottom slot sits 0.5 in front of it and accepts only the given flags.
            var item = Location.Item(name, _props, position);
            var dish = item.gameObject.AddComponent<T>();
            TestUtils.Set(dish, "_slot", Location.Slot<SlotDropDetector>("Bottom", item.gameObject, accepted));
            return dish;
        }

        private MovableObject Food(string name)
        {
            // All foods start at (-3, 0, 0), left of the props, and DropOn drags each from where
            // it currently stands.
            return Location.Item(name, _props, new Vector3(-3f, 0f, 0f));
        }

        private static void DropOn(MovableObject food, Component target)
        {
            Location.Drag(food.transform.position, target.transform.position);
        }

        [Fact]
        public void BurnerLitByTapHeatsPanThatFriesOrBurns()
        {
            // Registering Fried_Egg lets the spawner make it by name when the pan turns the egg.
            Location.Prefab("Fried_Egg");
            var pan = Dish<PanController>("Pan", Vector3.zero, ItemType.Ingredient);
            var sizzle = Scene.Child("Sizzle", pan.gameObject);
            TestUtils.Set(pan, "_fryingEffect", sizzle);
            Burner(pan);
            var egg = Food("Egg");
            var carrot = Food("Carrot");
            _props.SetActive(true);
            var slot = pan.GetComponentInChildren<SlotDropDetector>();

            Location.Tap(Knob);
            Assert.True(_props.transform.Find("Burner/Fire").gameObject.activeSelf);

            // The egg is consumed and a Fried_Egg takes its place in the pan's slot, which flags
            // the pan as Food and turns on the sizzle.
            DropOn(egg, slot);
            Assert.True(egg.IsDestroying);
            Assert.Equal("Fried_Egg", slot.AttachedMovableObject.name);
            Assert.True(ItemTypeHelper.HasFlag(pan.GetComponent<MovableObject>().ItemCurrentFlags, ItemType.Food));
            Assert.True(sizzle.activeSelf);

            EngineHost.StepSeconds(1f);
            // After one second of frying, dragging from the slot takes the fried egg out; a carrot
            // dropped next is consumed but leaves the slot empty.
            Location.Drag(slot.transform.position, new Vector3(-5f, 2f, 0f));
            DropOn(carrot, slot);
            Assert.True(carrot.IsDestroying);
            Assert.Null(slot.AttachedMovableObject);

            var ring = pan.transform.parent;
            // The collision box, widened to 3, spans x 1.5 to 4.5 around the pan at x 3, so a
            // touch at x 4 misses the unit slot (2.5 to 3.5) and grabs the pan itself; after a
            // round trip the pan must sit on the same ring again.
            pan.transform.Find("Collision").localScale = new Vector3(3f, 1f, 1f);
            Location.Drag(ring.position + Vector3.right, new Vector3(-1f, 2f, 0f));
            Location.Drag(new Vector3(-1f, 2f, 0f), ring.position);
            Assert.Same(ring, pan.transform.parent);
        }

        [Fact]
        public void BurnerRestoredAlightTakesFireableItems()
        {
            var burner = Burner();
            // State IsFiring = true stands for a burner saved while alight, and one step applies
            // it, so the fire shows and the ring also accepts Fireable items.
            TestUtils.Set(burner, "_burnUsual", true);
            burner.State = new ObjectState { { "IsFiring", true } };
            _props.SetActive(true);
            EngineHost.Step();

            Assert.True(_props.transform.Find("Burner/Fire").gameObject.activeSelf);
            Assert.True(ItemTypeHelper.HasFlag(burner.GetComponentInChildren<ConsumeSlotDropDetector>().AcceptedFlags, ItemType.Fireable));
        }

        [Fact]
        public void SaucepanMakesSoupFromRecipe()
        {
            var saucepan = Dish<SaucepanController>("Saucepan", Vector3.zero, ItemType.Ingredient);
            var liquid = saucepan.gameObject.AddComponent<LiquidContainer>();
            TestUtils.Set(liquid, "_state", "Water");
            TestUtils.Set(saucepan, "_liquidContainer", liquid);
            TestUtils.Set(saucepan, "_boilingEffect", Scene.Child("Bubbles", saucepan.gameObject));
            Burner(saucepan);
            var fish = Food("Fish");
            var carrot = Food("Carrot");
            _props.SetActive(true);
            // The burner is lit before anything is dropped, and each drop then changes the water's
            // state; the carrot in the already made fish soup gives Soup_Wash and is consumed.
            Location.Tap(Knob);

            DropOn(fish, saucepan);
            Assert.Equal("Soup_Fish", liquid.CurrentState);
            Assert.True(ItemTypeHelper.HasFlag(saucepan.GetComponent<MovableObject>().ItemCurrentFlags, ItemType.Food));

            DropOn(carrot, saucepan);
            Assert.Equal("Soup_Wash", liquid.CurrentState);
            Assert.True(carrot.IsDestroying);
        }

        [Fact]
        public void JarChangesItsLiquid()
        {
            var jar = Location.Item("Jar", _props, Vector3.zero);
            var controller = jar.gameObject.AddComponent<JarController>();
            var liquid = jar.gameObject.AddComponent<LiquidContainer>();
            TestUtils.Set(liquid, "_state", "Water");
            TestUtils.Set(controller, "_liquidContainer", liquid);
            // The jar stands on no burner, so the carrot turns the water to Juice without heat.
            TestUtils.Set(controller, "_slot", Location.Slot<SlotDropDetector>("Neck", jar.gameObject, ItemType.Food));
            var carrot = Food("Carrot");
            _props.SetActive(true);

            DropOn(carrot, jar);

            Assert.Equal("Juice", liquid.CurrentState);
            Assert.True(carrot.IsDestroying);
            Assert.True(ItemTypeHelper.HasFlag(jar.ItemCurrentFlags, ItemType.Food));
        }

        [Fact]
        public void OvenOpensForFoodAndConsumesIt()
        {
            var oven = Scene.Child("Owen", _props);
            oven.transform.position = new Vector3(3f, 0f, 0f);
            var doors = Scene.Doors(oven);
            // The same object serves as the mash and the internal effect, so fx.activeSelf shows
            // that either one ran.
            var controller = oven.AddComponent<OwenController>();
            var fx = Scene.Child("Fx", oven);
            var inside = Location.Slot<ConsumeSlotDropDetector>("Inside", oven, ItemType.Food);
            TestUtils.Set(controller, "_slot", inside);
            TestUtils.Set(controller, "_mash", fx);
            TestUtils.Set(controller, "_internalFx", fx);
            Location.Box("Door", oven, "Drag");
            var carrot = Food("Carrot");
            var fish = Location.Item("Fish", _props, new Vector3(-3f, 2f, 0f));
            Location.Prefab("Fish_Grilled");
            _props.SetActive(true);

            // The carrot is held over the oven across the Moved frame so that the doors can be
            // checked open while food hovers; releasing it closes them and consumes the carrot.
            Location.Touch(TouchPhase.Began, carrot.transform.position, 10);
            Location.Touch(TouchPhase.Moved, oven.transform.position);
            Assert.True(doors.IsOpened);
            Location.Touch(TouchPhase.Ended, oven.transform.position, 20);

            Assert.False(doors.IsOpened);
            Assert.True(carrot.IsDestroying);
            Assert.True(fx.activeSelf);

            // The fish starts at (-3, 2), away from the carrot's spot, and after two seconds in
            // the oven it becomes a Fish_Grilled in the same slot.
            Location.Drag(fish.transform.position, oven.transform.position);
            EngineHost.StepSeconds(2f);
            Assert.Equal("Fish_Grilled", inside.AttachedMovableObject.name);
        }

        [Fact]
        public void SkewerCooksOverFireOnce()
        {
            Location.Prefab("Fish_Grilled").gameObject.AddComponent<CookedStatesContainer>();
            // Boot cleared Prefabs, so Fish_Grilled is its first entry; its state Grilled is
            // listed among its cooked states.
            var grilled = Location.Prefabs[0].GetComponent<CookedStatesContainer>();
            TestUtils.Set(grilled, "_state", "Grilled");
            TestUtils.Set(grilled, "_cookedStates", new[] { "Grilled" });
            var burner = Burner();
            var skewer = Scene.Child("Skewer", _props);
            skewer.transform.position = new Vector3(-1f, 0f, 0f);
            var controller = skewer.AddComponent<SkewerController>();
            var spit = Location.Slot<ConsumeSlotDropDetector>("Spit", skewer, ItemType.Food);
            TestUtils.Set(controller, "_burner", burner);
            TestUtils.Set(controller, "_skewerSlots", new[] { spit });
            // The skewer's fire slot is placed on the burner that the skewer watches.
            TestUtils.Set(controller, "_fireSlot", Location.Slot<ConsumeSlotDropDetector>("Fire", burner.gameObject, ItemType.Fireable));
            var fish = Food("Fish");
            _props.SetActive(true);

            DropOn(fish, spit);
            Assert.Same(fish, spit.AttachedMovableObject);

            // Lighting the burner cooks the fish on the spit: the fish is consumed and a grilled
            // one takes its place.
            Location.Tap(Knob);
            Assert.True(fish.IsDestroying);
            var cooked = spit.AttachedMovableObject;
            Assert.Equal("Fish_Grilled", cooked.name);
            Assert.True(ItemTypeHelper.HasFlag(cooked.ItemCurrentFlags, ItemType.Food));

            // Two more taps must leave the very same grilled item on the spit, so it is not cooked
            // a second time.
            Location.Tap(Knob);
            Location.Tap(Knob);
            Assert.Same(cooked, spit.AttachedMovableObject);
        }

        [Fact]
        public void DishWithFoodIsEatenFrom()
        {
            var plate = Dish<DishController>("Plate", Vector3.zero, ItemType.Food);
            // Widened to 3, the plate's collision spans x -1.5 to 1.5, so the drag from x 1.2
            // misses the slot (-0.5 to 0.5) and carries the plate itself to the cat at (4, 2).
            plate.transform.Find("Collision").localScale = new Vector3(3f, 1f, 1f);
            var cat = Scene.Child("Cat", _props);
            cat.transform.position = new Vector3(4f, 2f, 0f);
            cat.AddComponent<StaticObject>();
            var mouth = Location.Slot<MouthSlotDropDetector>("Mouth", cat, ItemType.Food);
            var carrot = Food("Carrot");
            _props.SetActive(true);
            MovableObject eaten = null;
            mouth.OnConsumed += mo => eaten = mo;
            var item = plate.GetComponent<MovableObject>();

            DropOn(carrot, plate);
            Assert.True(ItemTypeHelper.HasFlag(item.ItemCurrentFlags, ItemType.Food));

            Location.Drag(new Vector3(1.2f, 0f, 0f), cat.transform.position);
            // The mouth consumes the plate's food rather than the plate: it reports the plate,
            // clears the Food flag and keeps nothing attached.
            Assert.Same(item, eaten);
            Assert.True(carrot.IsDestroying);
            Assert.False(ItemTypeHelper.HasFlag(item.ItemCurrentFlags, ItemType.Food));
            Assert.Null(mouth.AttachedMovableObject);
        }
    }
}
