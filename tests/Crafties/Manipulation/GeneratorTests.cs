/*
 * Tests items that come from the props: a bush that grows carrots until a limit, a carrot put back
 * on the bush that is not counted as taken, and a beam chopped with an axe that yields a log.
 * Objects go under the STATIC root, and each item made by name must first be registered with
 * Location.Prefab.
 */
using System.Linq;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.FreeSpace;
using DRARITEC.Crafties.Manipulation.Generators;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Manipulation
{
    [Collection("Engine")]
    public class GeneratorTests
    {
        private readonly GameObject _props;

        public GeneratorTests()
        {
            Location.Boot();
            _props = Scene.Root("STATIC");
        }

        /// <summary>A bush that grows a carrot a second.</summary>
        private Generator Bush()
        {
            Location.Prefab("Carrot");
            var bush = Scene.Child("Bush", _props);
            // The bush stands at (0, 2), so a drag starting there grabs the carrot it holds.
            bush.transform.position = new Vector3(0f, 2f, 0f);
            var generator = bush.AddComponent<Generator>();
            TestUtils.Set(generator, "_seconds", 1f);
            TestUtils.Set(generator, "_item", "Carrot");
            return generator;
        }

        [Fact]
        public void GeneratorGrowsItemsUpToTheLimit()
        {
            var bush = Bush().gameObject;
            _props.SetActive(true);

            // Each pass waits 2.5 seconds, longer than the one second growth time, then drags the
            // carrot to x -4, -3 and -2 in turn so that the three never share a spot.
            for (var i = 0; i < 3; i++)
            {
                EngineHost.StepSeconds(2.5f);
                var grown = bush.GetComponentInChildren<MovableObject>();
                Assert.Equal("Carrot", grown.name);
                Location.Drag(bush.transform.position, new Vector3(i - 4f, -2f, 0f));
                Assert.Null(grown.transform.parent);
            }
            // After three carrots have been taken, no fourth grows, so the bush is empty and
            // exactly three carrots exist.
            EngineHost.StepSeconds(2.5f);

            Assert.Null(bush.GetComponentInChildren<MovableObject>());
            Assert.Equal(3, Object.FindObjectsOfType<MovableObject>().Count(mo => mo.name == "Carrot"));
        }

        [Fact]
        public void ItemPutBackOnItsGeneratorIsNotTaken()
        {
            // With DragStartType.Finished the bush reacts only when a drag has ended.
            TestUtils.Set(Bush(), "_dragStartType", DragStartType.Finished);
            Location.Box("CantBePlaced", _props, "Static", new Vector3(-3f, -2f, 1f));
            _props.SetActive(true);
            EngineHost.StepSeconds(2.5f);

            // The carrot is dropped on the CantBePlaced box at (-3, -2), which sends it back to
            // the bush; a single carrot 2.5 seconds later shows that the bush counted none as
            // taken and grew no second one.
            Location.Drag(new Vector3(0f, 2f, 0f), new Vector3(-3f, -2f, 0f));
            EngineHost.StepSeconds(2.5f);

            Assert.Single(Object.FindObjectsOfType<MovableObject>(), mo => mo.name == "Carrot");
        }

        [Fact]
        public void ChoppingBeamGivesLog()
        {
            Location.Prefab("Log");
            var beam = Scene.Child("Beam", _props);
            beam.transform.position = new Vector3(2f, 0f, 0f);
            var state = beam.AddComponent<StatesContainer>();
            TestUtils.Set(state, "_state", "Beam");
            var controller = beam.AddComponent<BeamController>();
            var medium = Location.Box("Medium", beam, "Static").GetComponent<Collider>();
            // The whole, medium and chopped colliders stand for the beam's three shapes; the Notch
            // slot takes BeamCutter items such as the axe.
            TestUtils.Set(controller, "_beam", Location.Box("Whole", beam, "Static").GetComponent<Collider>());
            TestUtils.Set(controller, "_mediumBeam", medium);
            TestUtils.Set(controller, "_chopedBeam", Location.Box("Choped", beam, "Static").GetComponent<Collider>());
            TestUtils.Set(controller, "_woodenExplodePrefab", Scene.Child("Chips", Scene.Root("Prefabs")));
            Location.Slot<SlotDropDetector>("Notch", beam, ItemType.BeamCutter);
            var pile = Scene.Child("Pile", beam).AddComponent<MostFreeTrigger>();
            // The pile's only free place is at (4, 0, 0), so the log must appear there.
            Scene.Child("Place", pile.gameObject).AddComponent<SpaceCounter>().transform.position = new Vector3(4f, 0f, 0f);
            var axe = Location.Item("Axe", _props, new Vector3(-2f, 0f, 0f));
            _props.SetActive(true);

            // The axe is dropped on the notch, then the beam is dragged to (-2, 0): this chop
            // leaves the beam in state Beam_medium with its medium collider enabled and exactly
            // one Log on the pile.
            Location.Drag(axe.transform.position, beam.transform.position);
            Location.Drag(beam.transform.position, new Vector3(-2f, 0f, 0f));

            Assert.Equal("Beam_medium", state.CurrentState);
            Assert.True(medium.enabled);
            var log = Object.FindObjectsOfType<MovableObject>().Single(mo => mo.name == "Log");
            Assert.Equal(new Vector3(4f, 0f, 0f), log.transform.position);
        }
    }
}
