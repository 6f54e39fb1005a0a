/*
 * Checks the hint system end to end. The constructor re-registers LOC_Kitchen so that every load
 * builds the placed items and then adds the static slots, the shower doors, an interaction effect
 * and a Hint prefab handed to a new HintManager. Tests either let time pass and watch which hints
 * show, or assign hint owners and perform the matching action while listening to each hint's
 * Satisfied event. Hints and Hint find live Hint objects, and Static reaches the fixed objects
 * under STATIC.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Switch;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.UI;
using Tests.Crafties.Characters;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Hints
{
    /// <summary>
    /// LOC_Kitchen with Ari (a character of this location), the Catohare, a few items, and under STATIC a chair,
    /// a bed, a basket and a shower, all loaded with its HintManager, which reads Config/HintsConfig.
    /// </summary>
    [Collection("Engine")]
    public class HintTests
    {
        private readonly MovableObject _ari;
        private readonly GameObject _static;

        public HintTests()
        {
            Scene.Boot();
            // Log is registered as a prefab but not placed. Scene.Location returns a delegate that
            // builds the location, which the wrapper below calls before adding its own objects.
            var kitchen = Scene.Location("LOC_Kitchen", new[] { "CHA_Ari", "CHA_Catohare", "Carrot", "Fish", "Egg", "Saw", "Beam", "Log" }, Dress,
                ("CHA_Ari", "ari", Vector3.zero), ("CHA_Catohare", "cato", new Vector3(3, 0, 0)), ("Carrot", "carrot", new Vector3(5, 0, 0)),
                ("Fish", "fish", new Vector3(6, 0, 0)), ("Egg", "egg", new Vector3(7, 0, 0)), ("Saw", "saw", new Vector3(8, 0, 0)), ("Beam", "beam", new Vector3(9, 0, 0)));
            EngineHost.RegisterScene("LOC_Kitchen", () =>
            {
                kitchen();
                var statics = GameObject.Find("STATIC");
                // Only Chair and Bed receive ids; the Basket slot is left without one.
                Cast.Slot<SlotDropDetector>("Chair", statics, ItemType.Character).Id = "Chair";
                Cast.Slot<SlotDropDetector>("Bed", statics, ItemType.Character).Id = "Bed";
                Cast.Slot<SlotDropDetector>("Basket", statics, ItemType.Food);
                Scene.Doors(Scene.Child("Shower", statics));

                var prefabs = Scene.Root("Prefabs");
                Object.FindObjectOfType<MovableObjectSpawner>().InteractionEffectPrefab = Scene.Child("Effect", prefabs);
                var hint = Scene.Child("Hint", prefabs).AddComponent<Hint>();
                hint.SpriteHint = Scene.Child("Sprite", hint.gameObject);
                hint.ActionHint = Scene.Child("Action", hint.gameObject);
                hint.gameObject.AddComponent<TweenScale>();
                new GameObject("Hints").AddComponent<HintManager>().HintPrefab = hint;
            });
            Scene.SwitchTo("LOC_Kitchen");
            _ari = Scene.Find<MovableObject>("CHA_Ari");
            // Ari gets the Character flag, which the Chair and Bed slots accept, and the panel
            // state records him as belonging to the kitchen.
            _ari.ItemCurrentFlags = ItemType.Character;
            _static = GameObject.Find("STATIC");
            Scene.Container.Resolve<ObjectIndexer>().PanelState.Characters["CHA_Ari"] = "LOC_Kitchen";
            // Both keys of this curve are 0, so it evaluates to 0 across its range.
            Object.FindObjectOfType<MovableObjectSpawner>().FloatAnimation = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
        }

        private static void Dress(MovableObject item)
        {
            Cast.Dress(item);
            if (item.name == "CHA_Ari") item.Id = "Ari";
        }

        private static Hint[] Hints()
        {
            return Object.FindObjectsOfType<Hint>();
        }

        private static Hint Hint(string id)
        {
            // LINQ Single throws unless exactly one live hint carries the id, so a missing or
            // duplicated hint fails the test here.
            return Hints().Single(h => h.Id == id);
        }

        private T Static<T>(string name) where T : Component
        {
            return _static.transform.Find(name).GetComponent<T>();
        }

        [Fact]
        public void ARandomHintShowsOverACharacterOfTheLocationAtItsIntervalForItsLifetime()
        {
            // No hint shows in the first 10 s, one appears by 11.5 s, and it has hidden again 4.1
            // s later. Together these bracket the show interval and the lifetime.
            EngineHost.StepSeconds(10f);
            Assert.DoesNotContain(Hints(), h => h.IsVisible);

            EngineHost.StepSeconds(1.5f);
            var shown = Hints().Single(h => h.IsVisible);
            Assert.Equal("GUI_Hints_Eat", shown.Id);
            Assert.Same(_ari, shown.Owner);

            EngineHost.StepSeconds(4.1f);
            Assert.DoesNotContain(Hints(), h => h.IsVisible);
        }

        [Fact]
        public void EachHintKindIsSatisfiedByItsAction()
        {
            var satisfied = new List<string>();
            // Each handler records the id of the hint it was attached to, so the list gets one
            // entry per firing.
            foreach (var hint in Hints())
            {
                var id = hint.Id;
                hint.Data.Satisfied += () => satisfied.Add(id);
            }
            foreach (var id in new[] { "GUI_Hints_Eat", "GUI_Hints_Sit", "GUI_Hints_Basket", "GUI_Hints_Saw", "GUI_Hints_Shower" })
            {
                Hint(id).Owner = (CharacterMovableObject)_ari;
            }
            var catohare = Scene.Find<MovableObject>("CHA_Catohare");
            var catohareMouth = catohare.GetComponentInChildren<MouthSlotDropDetector>();
            // The hint is owned again at each pick: a fish satisfies it over the Hare, a carrot over the Cat he becomes.
            Hint("GUI_Hints_Carrot").Owner = (CharacterMovableObject)catohare;
            Cast.Give(catohareMouth, Scene.Find<MovableObject>("Fish"));
            Hint("GUI_Hints_Carrot").Owner = (CharacterMovableObject)catohare;

            // Each hint gets one action: Ari eats the carrot and sits, and the egg goes in the
            // basket. The saw is dropped on the beam through its InteractionDrop, and the shower
            // is tapped open before Ari is parented under a FloatingSlotAnimator. Finally the
            // Catohare, now a Cat, eats a carrot.
            Cast.Give(_ari.GetComponentInChildren<MouthSlotDropDetector>(), Scene.Find<MovableObject>("Carrot"));
            _ari.GetComponent<HandLessCharAnimationController>().SetBodyState(CharacterBodyState.Sit);
            Cast.Give(Static<SlotDropDetector>("Basket"), Scene.Find<MovableObject>("Egg"));
            Vector3 position;
            Scene.Find<MovableObject>("Beam").InteractionDrop.Accept(Scene.Find<MovableObject>("Saw"), out position, new AcceptInfo());
            Static<OpenCloseController>("Shower").OnTap();
            _ari.transform.SetParent(Scene.Child("Water", _static).AddComponent<FloatingSlotAnimator>().transform);
            _ari.StopSwitchingToMainCamera();
            Cast.Give(catohareMouth, Scene.Find<MovableObject>("Carrot"));

            // Sorting makes the check independent of the order the events fire in.
            Assert.Equal(new[] { "GUI_Hints_Basket", "GUI_Hints_Carrot", "GUI_Hints_Carrot", "GUI_Hints_Eat", "GUI_Hints_Saw", "GUI_Hints_Shower", "GUI_Hints_Sit" },
                satisfied.OrderBy(id => id));
        }

        [Fact]
        public void TheShowerHintAnswersOnlyItsLastOwnerAndOnce()
        {
            var hint = Hint("GUI_Hints_Shower");
            var satisfied = 0;
            hint.Data.Satisfied += () => satisfied++;

            // The manager lets go of an owner that left the location, then the shower is opened.
            hint.Owner = (CharacterMovableObject)_ari;
            hint.Data.Owner = null;
            Static<OpenCloseController>("Shower").OnTap();

            // Owned again at each show, the hint is satisfied once when Ari is placed in the water.
            hint.Owner = (CharacterMovableObject)_ari;
            hint.Owner = (CharacterMovableObject)_ari;
            _ari.transform.SetParent(Scene.Child("Water", _static).AddComponent<FloatingSlotAnimator>().transform);
            _ari.StopSwitchingToMainCamera();
            // A count of 1 shows that neither opening the shower while the hint had no owner nor
            // owning it twice added an extra call.
            Assert.Equal(1, satisfied);
        }

        [Fact]
        public void AShowerHintIsUnsatisfiedWhereNoShowerStands()
        {
            // Unity's Object.Destroy takes effect at the end of the frame, so a step is needed
            // before the shower controller is gone.
            Object.Destroy(Static<OpenCloseController>("Shower"));
            EngineHost.Step();
            var hint = Hint("GUI_Hints_Shower");
            hint.Owner = (CharacterMovableObject)_ari;
            _ari.transform.SetParent(Scene.Child("Water", _static).AddComponent<FloatingSlotAnimator>().transform);
            _ari.StopSwitchingToMainCamera();
            Assert.False(hint.Data.IsSatisfied);
        }

        [Fact]
        public void AGameplayHintLeadsToTheNext()
        {
            var chair = Static<SlotDropDetector>("Chair");
            // Placing Ari on the chair is expected to show the Chair hint over him. Moving him to
            // the bed then satisfies the Bed hint without it becoming visible.
            Cast.Give(chair, _ari);
            _ari.StopSwitchingToMainCamera();
            var chairHint = Hint("GUI_Hints_Chair");
            Assert.True(chairHint.IsVisible);
            Assert.Same(_ari, chairHint.Owner);

            chair.Reject();
            Cast.Give(Static<SlotDropDetector>("Bed"), _ari);
            _ari.StopSwitchingToMainCamera();
            Assert.True(Hint("GUI_Hints_Bed").Data.IsSatisfied);
            Assert.False(Hint("GUI_Hints_Bed").IsVisible);
        }
    }
}
