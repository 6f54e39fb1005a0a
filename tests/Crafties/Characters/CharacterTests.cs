/*
 * Exercises the character controllers in a loaded LOC_Kitchen. Each test builds its scene through
 * Cast.Load or by hand and drives characters by calling drag callbacks, slot accepts and
 * SetBodyState directly. It steps EngineHost where timing matters and reads the outcome from
 * Animator booleans, body and Catohare states, slot attachments and MasterAudio's PlayingSounds.
 * Part reaches a named child that Cast.Dress created under a character, such as a hand, a hand
 * drag detector or the mouth.
 */
using DarkTonic.MasterAudio;
using DRARITEC.Crafties;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drag;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.Manipulation.Surface;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.UI;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Characters
{
    /// <summary>
    /// Sharing the "Engine" xUnit collection keeps these tests from running in parallel with other
    /// tests in that collection.
    /// </summary>
    [Collection("Engine")]
    public class CharacterTests
    {
        private static T Part<T>(string character, string part) where T : Component
        {
            // Transform.Find with a plain name looks only at direct children, which is where Dress
            // puts the hands, drag detectors and mouth.
            return Scene.Find<MovableObject>(character).transform.Find(part).GetComponent<T>();
        }

        [Fact]
        public void CharacterRaisesAHandForADraggedItemAndHoldsIt()
        {
            Cast.Load(("CHA_Ari", Vector3.zero), ("Carrot", new Vector3(3, 0, 0)), ("Log", new Vector3(5, 0, 0)));
            // Log is marked as a right-hand item in the items config before it is given. The
            // asserts below expect it to set TwoHandedItem rather than ItemInRightHand.
            Scene.Container.Resolve<IItemsConfig>().GetItemInfo("Log").HandState = HandState.RightHand;
            var animator = Cast.Animator("CHA_Ari");
            var carrot = Scene.Find<MovableObject>("Carrot");

            // Dragging the carrot over the left hand's drag detector raises that hand, and ending
            // the drag on a surface lowers it again, all before any item is held.
            Part<DragDetector>("CHA_Ari", "LeftHandDrag").OnDragOver(carrot);
            Assert.True(animator.GetBool("LeftHandUp"));
            carrot.OnDragFinished(new DropInfo { Type = DropType.Surface, SurfaceInfo = new SurfaceInfo() });
            Assert.False(animator.GetBool("LeftHandUp"));

            Cast.Give(Part<SlotDropDetector>("CHA_Ari", "LeftHand"), carrot);
            Cast.Give(Part<SlotDropDetector>("CHA_Ari", "RightHand"), Scene.Find<MovableObject>("Log"));
            Assert.True(animator.GetBool("LeftHandUp") && animator.GetBool("ItemInLeftHand"));
            Assert.True(animator.GetBool("RightHandUp") && animator.GetBool("TwoHandedItem"));
            Assert.False(animator.GetBool("ItemInRightHand"));
        }

        [Fact]
        public void CharacterEatsWhatItsMouthTakesAndRefusesTheRest()
        {
            Cast.Load(("CHA_Ari", Vector3.zero), ("Carrot", new Vector3(3, 0, 0)), ("Bowl", new Vector3(5, 0, 0)), ("Log", new Vector3(7, 0, 0)));
            var animator = Cast.Animator("CHA_Ari");
            var mouth = Part<MouthSlotDropDetector>("CHA_Ari", "Mouth");
            var carrot = Scene.Find<MovableObject>("Carrot");

            Cast.Give(mouth, carrot);
            Assert.True(animator.GetBool("Eat") && animator.GetBool("GoodEat"));
            Assert.True(carrot.IsDestroying);

            // The bowl is given the Food flag and put in the "Soup_Wash" state. The mouth is then
            // expected to answer it with BadEat instead of GoodEat.
            var bowl = Scene.Find<MovableObject>("Bowl");
            bowl.ItemCurrentFlags = ItemType.Food;
            bowl.gameObject.AddComponent<StatesContainer>().ChangeState("Soup_Wash");
            Cast.Give(mouth, bowl);
            Assert.True(animator.GetBool("BadEat"));
            Assert.False(animator.GetBool("GoodEat"));

            // Log lacks Food, the only flag the mouth slot accepts, so the slot declines it and
            // the animator shows a refusal.
            Assert.Equal(SlotAcceptResult.DontAccept, Cast.Give(mouth, Scene.Find<MovableObject>("Log")));
            Assert.True(animator.GetBool("Refuse"));
        }

        [Fact]
        public void BodyStatesAreSetAndComeBackAfterADrag()
        {
            Cast.Load(("CHA_Ari", Vector3.zero));
            var ari = Scene.Find<CharacterAnimationController>("CHA_Ari");
            var movable = ari.GetComponent<MovableObject>();
            var animator = Cast.Animator("CHA_Ari");

            // Each new body state clears the boolean of the previous one. LieLeft sets both Lie
            // and LieLeft and switches off accepting on the mouth and the left hand.
            ari.SetBodyState(CharacterBodyState.Fishing);
            Assert.True(animator.GetBool("Fishing"));
            ari.SetBodyState(CharacterBodyState.Sit);
            Assert.True(animator.GetBool("Sit") && !animator.GetBool("Fishing"));
            ari.SetBodyState(CharacterBodyState.LieLeft);
            Assert.True(animator.GetBool("Lie") && animator.GetBool("LieLeft"));
            Assert.False(animator.GetBool("Sit"));
            Assert.False(Part<SlotDropDetector>("CHA_Ari", "Mouth").AcceptEnabled);
            Assert.False(Part<SlotDropDetector>("CHA_Ari", "LeftHand").AcceptEnabled);

            // A drag that ends in Consume leaves the saved body state unchanged. A drop on a
            // surface resets the character to Stand and re-enables the mouth.
            movable.OnDragStarted();
            Assert.True(ari.IsDragging);
            movable.OnDragFinished(new DropInfo { Type = DropType.Consume });
            Assert.Equal(CharacterBodyState.LieLeft, ari.BodyState);

            movable.OnDragStarted();
            movable.OnDragFinished(new DropInfo { Type = DropType.Surface, SurfaceInfo = new SurfaceInfo() });
            Assert.Equal(CharacterBodyState.Stand, ari.BodyState);
            Assert.True(animator.GetBool("Stand") && Part<SlotDropDetector>("CHA_Ari", "Mouth").AcceptEnabled);
        }

        [Fact]
        public void CatoHareIsACatAfterFishAndAHareAfterACarrot()
        {
            Cast.Load(("CHA_Catohare", Vector3.zero), ("Fish", new Vector3(3, 0, 0)), ("Carrot", new Vector3(5, 0, 0)));
            var catohare = Scene.Find<CatoHareCharAnimationController>("CHA_Catohare");
            var mouth = Part<MouthSlotDropDetector>("CHA_Catohare", "Mouth");
            Assert.Equal(CatoHareCharAnimationController.CatohareStates.Hare, catohare.CurrentCatohareState);

            Cast.Give(mouth, Scene.Find<MovableObject>("Fish"));
            Assert.Equal(CatoHareCharAnimationController.CatohareStates.Cat, catohare.CurrentCatohareState);
            Cast.Give(mouth, Scene.Find<MovableObject>("Carrot"));
            Assert.Equal(CatoHareCharAnimationController.CatohareStates.Hare, catohare.CurrentCatohareState);
        }

        [Fact]
        public void CatoHareSitsInAChair()
        {
            Cast.Load(("CHA_Catohare", Vector3.zero));
            var catohare = Scene.Find<MovableObject>("CHA_Catohare");
            // The chair hangs under an object named STATIC and accepts Character items, so the
            // character itself ends up attached to it.
            var chair = Cast.Slot<SlotDropDetector>("Chair", new GameObject("STATIC"), ItemType.Character);

            Cast.Give(chair, catohare);
            Assert.Same(catohare, chair.AttachedMovableObject);
        }

        [Fact]
        public void AglaiaBroodsInHerNestAndLaysAnEgg()
        {
            Cast.Load(("CHA_Aglaia", Vector3.zero), ("Egg", new Vector3(9, 0, 0)));
            // The root is activated only after both slot fields are set, so the nest controller
            // has them in place when it starts.
            var root = Scene.Root("Nests");
            var nest = Scene.Child("Nest", root).AddComponent<AglaiaNestController>();
            var nestSlot = Cast.Slot<SlotDropDetector>("NestSlot", nest.gameObject, ItemType.Character);
            // The egg slot accepts Food. Loading an Egg made Egg one of the location's prefabs,
            // and the egg that appears in this slot is expected to carry that name.
            var eggSlot = Cast.Slot<EggSlotDropDetector>("EggSlot", nest.gameObject, ItemType.Food);
            TestUtils.Set(nest, "_nestSlot", nestSlot);
            TestUtils.Set(nest, "_eggSlot", eggSlot);
            root.SetActive(true);
            var aglaia = Scene.Find<AglaiaAnimationController>("CHA_Aglaia");
            var animator = Cast.Animator("CHA_Aglaia");

            Cast.Give(nestSlot, aglaia.GetComponent<MovableObject>());
            Assert.Equal(CharacterBodyState.Brooding, aglaia.BodyState);
            Assert.True(animator.GetBool("Brooding"));
            // Brooding alone is expected to lead to EggCreating within 2.1 s of stepped time.
            EngineHost.StepSeconds(2.1f);
            Assert.True(animator.GetBool("EggCreating"));

            // Once the EggCreating state has played for two steps, the egg sits in the egg slot
            // and Aglaia's interactive objects are switched off.
            animator.Play("Base Layer.Brooding.EggCreating");
            EngineHost.Step(2);
            Assert.Equal("Egg", eggSlot.AttachedMovableObject.name);
            Assert.False(aglaia.GetComponent<MovableObject>().IsInteractiveObjectsEnabled());
        }

        [Fact]
        public void FishingRodThrowsItsFloatOnTheWaterAndStrikes()
        {
            // The location is loaded for the booted scene's MasterAudio and MovableObjectSpawner,
            // which the test configures and reads. The Carrot itself is not used.
            Cast.Load(("Carrot", Vector3.zero));
            var audio = Object.FindObjectOfType<MasterAudio>();
            // An instance of this prefab is looked up below as "Float(Clone)", Unity's name for a
            // copy, and its FloatSlot child sits one unit along x.
            var effect = new GameObject("Float");
            Scene.Child("FloatSlot", effect).transform.localPosition = new Vector3(1, 0, 0);
            Object.FindObjectOfType<MovableObjectSpawner>().ForestFloatingEffectPrefab = effect;
            var rodObject = Scene.Root("FishingRod");
            Scene.Child("Model", rodObject).AddComponent<Animator>();
            var rodFloat = Scene.Child("RodFloat", rodObject).transform;
            var rod = rodObject.AddComponent<FishingRodAnimationController>();
            TestUtils.Set(rod, "_float", rodFloat);
            TestUtils.Set(rod, "_waterLevel", -1f);
            rodObject.SetActive(true);
            var animator = rodObject.GetComponentInChildren<Animator>();

            rod.SetFishing(true);
            animator.Play("Base Layer.FishingThrow");
            // The float is moved below the -1 water level before 0.3 s of the throw play.
            // Afterwards it is expected at (1, -1, 0), and the rod push sound plays at the rod.
            rodFloat.position = new Vector3(0, -2, 0);
            EngineHost.StepSeconds(0.3f);
            Assert.True(animator.GetBool("Fishing"));
            Assert.Equal(new Vector3(1, -1, 0), rodFloat.position);
            Assert.Contains(audio.PlayingSounds, s => s.Key == "FishingRodPush" && s.Value == rodObject.transform);

            rod.SetFishReady(true);
            animator.Play("Base Layer.FishingStrike");
            EngineHost.Step(2);
            Assert.True(animator.GetBool("FishReady"));
            Assert.Null(GameObject.Find("Float(Clone)"));
        }

        [Fact]
        public void SingleActionPlaysOnceAndCallsBack()
        {
            Scene.Boot();
            var go = new GameObject("Toaster");
            var animator = go.AddComponent<Animator>();
            var action = go.AddComponent<SingleActionAnimationController>();
            var effect = go.AddComponent<SingleAnimationEffect>();
            var started = 0;
            var ended = 0;
            action.OnAnimationStart = () => started++;
            // One step lets both components run their start-up before Play is called.
            EngineHost.Step();

            effect.Play(() => ended++);
            Assert.True(animator.GetBool("Action"));
            // Entering Action and then Idle completes the single play. The start and end callbacks
            // each run exactly once, and Action is cleared.
            animator.Play("Base Layer.Action");
            EngineHost.Step();
            animator.Play("Base Layer.Idle");
            EngineHost.Step(2);

            Assert.Equal(1, started);
            Assert.Equal(1, ended);
            Assert.False(animator.GetBool("Action"));
        }

        [Fact]
        public void EffectsPlayedAgainCallBackOnlyTheirOwnPlay()
        {
            Scene.Boot();
            var go = Scene.Root("Toaster");
            var animator = go.AddComponent<Animator>();
            go.AddComponent<SingleActionAnimationController>();
            var effect = go.AddComponent<SingleAnimationEffect>();
            var sparks = Scene.Child("Sparks", go).AddComponent<DelayDisableParticles>();
            Scene.Child("Particles", sparks.gameObject).AddComponent<ParticleSystem>();
            TestUtils.Set(sparks, "_delay", 0.5f);
            var lamp = Scene.Child("Lamp", go).AddComponent<AnimationWithFXController>();
            TestUtils.Set(lamp, "_effect", sparks);
            go.SetActive(true);
            EngineHost.Step();
            // Slots 0 and 1 count the effect's first and second plays, and slots 2 and 3 count the
            // lamp's. Every slot at 1 means no callback runs twice or for another play.
            var ended = new int[4];

            for (var play = 0; play < 2; play++)
            {
                // A C# for loop shares one variable across iterations. Lambdas capturing play
                // itself would see its final value of 2, so effect callbacks would write ended[2]
                // and lamp callbacks ended[4], past the array's end.
                var index = play;
                effect.Play(() => ended[index]++);
                lamp.Play(() => ended[2 + index]++);
                animator.Play("Base Layer.Action");
                EngineHost.Step();
                animator.Play("Base Layer.Idle");
                // A second of stepping covers the sparks' 0.5 s _delay before the next play
                // begins.
                EngineHost.StepSeconds(1f);
            }

            Assert.Equal(new[] { 1, 1, 1, 1 }, ended);
        }

        [Fact]
        public void AttachedHelpersFollowTheCharacter()
        {
            Cast.Load(("CHA_Ari", Vector3.zero), ("Carrot", new Vector3(3, 0, 0)));
            var ari = Scene.Find<CharacterAnimationController>("CHA_Ari");
            var carrot = Scene.Find<MovableObject>("Carrot");
            var origin = Scene.Child("Origin", ari.gameObject).transform;
            origin.localPosition = new Vector3(0, 2, 0);
            var follower = Scene.Child("Leaf", carrot.gameObject).AddComponent<ApplyTransformIfAttachedToSlot>();
            follower.Origin = origin;
            // While the carrot is in no slot, the follower stays at its local origin. Once the
            // carrot is in the left hand, the follower moves to Origin's world position.
            EngineHost.Step();
            Assert.Equal(Vector3.zero, follower.transform.localPosition);
            Cast.Give(Part<SlotDropDetector>("CHA_Ari", "LeftHand"), carrot);
            EngineHost.Step();
            Assert.Equal(origin.position, follower.transform.position);

            var target = ari.gameObject.AddComponent<HintTarget>();
            target.SitOffset = new Vector3(0, 1, 0);
            target.LieRightOffset = new Vector3(1, 0, 0);
            // HintTarget gives the offset of the character's body state. It returns zero with no
            // character, SitOffset when sitting, LieRightOffset when lying right, and zero again
            // while the character is being dragged.
            Assert.Equal(Vector3.zero, target.GetPosition(null));
            ari.SetBodyState(CharacterBodyState.Sit);
            Assert.Equal(new Vector3(0, 1, 0), target.GetPosition(ari));
            ari.SetBodyState(CharacterBodyState.LieRight);
            Assert.Equal(new Vector3(1, 0, 0), target.GetPosition(ari));
            ari.GetComponent<MovableObject>().OnDragStarted();
            Assert.Equal(Vector3.zero, target.GetPosition(ari));
        }

        [Fact]
        public void CharactersKeepTheirStateThroughASaveAndARestore()
        {
            Scene.Boot();
            var items = new[] { "CHA_Ari", "CHA_Catohare", "Fish", "Log" };
            // The forest registers the same prefabs but no placements, and both characters are
            // listed as originating in the kitchen.
            Scene.Location("LOC_Kitchen", items, Cast.Dress, ("CHA_Ari", "ari", Vector3.zero), ("CHA_Catohare", "cato", new Vector3(3, 0, 0)),
                ("Fish", "fish", new Vector3(6, 0, 0)), ("Log", "log", new Vector3(8, 0, 0)));
            Scene.Location("LOC_Forest", items, Cast.Dress);
            TestUtils.Set(Scene.Container.Resolve<ObjectIndexer>(), "_charsInfo", new[]
            {
                new CharInfo { Name = "CHA_Ari", OriginalScene = "LOC_Kitchen" }, new CharInfo { Name = "CHA_Catohare", OriginalScene = "LOC_Kitchen" }
            });
            Scene.SwitchTo("LOC_Kitchen");
            Object.FindObjectOfType<CharacterPanelPopup>().Show();
            Scene.Find<CharacterAnimationController>("CHA_Ari").SetBodyState(CharacterBodyState.Sit);
            Cast.Give(Part<SlotDropDetector>("CHA_Ari", "RightHand"), Scene.Find<MovableObject>("Log"));
            Cast.Give(Part<MouthSlotDropDetector>("CHA_Catohare", "Mouth"), Scene.Find<MovableObject>("Fish"));

            // After the round trip through LOC_Forest, the kitchen is expected back with Ari still
            // sitting and holding the Log, and the Catohare still a Cat after the fish.
            Scene.SwitchTo("LOC_Forest");
            Scene.SwitchTo("LOC_Kitchen");

            Assert.Equal(CharacterBodyState.Sit, Scene.Find<CharacterAnimationController>("CHA_Ari").BodyState);
            Assert.True(Cast.Animator("CHA_Ari").GetBool("Sit") && Cast.Animator("CHA_Ari").GetBool("ItemInRightHand"));
            Assert.Equal("Log", Part<SlotDropDetector>("CHA_Ari", "RightHand").AttachedMovableObject.name);
            Assert.Equal(CatoHareCharAnimationController.CatohareStates.Cat, Scene.Find<CatoHareCharAnimationController>("CHA_Catohare").CurrentCatohareState);
        }
    }
}
