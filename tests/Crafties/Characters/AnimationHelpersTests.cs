/*
 * Checks small animation helper components one at a time. Each test builds bare GameObjects, sets
 * private fields through TestUtils.Set and advances the engine with EngineHost. It then asserts on
 * transforms, material texture settings, object lifetime, animator parameters or sounds that
 * MasterAudio reports. The constructor resets EngineHost and clears SceneObject.Builder, and xUnit
 * builds a new instance for every test, so no test sees objects or stepped time left by another.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using DRARITEC.Crafties;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.ArtTools;
using DRARITEC.Crafties.Audio;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.Characters
{
    /// <summary>
    /// The "Engine" collection keeps xUnit from running these tests in parallel with other tests in
    /// the same collection, since they all drive one engine host.
    /// </summary>
    [Collection("Engine")]
    public class AnimationHelpersTests
    {
        public AnimationHelpersTests()
        {
            EngineHost.Reset();
            SceneObject.Builder = null;
        }

        /// <summary>
        /// The GameObject is deactivated before AddComponent, so Awake and OnEnable wait for the
        /// SetActive(true) at the end. By then every (field name, value) pair has been written into
        /// the component.
        /// </summary>
        private static T Make<T>(string name, params (string, object)[] fields) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            foreach (var field in fields)
            {
                TestUtils.Set(component, field.Item1, field.Item2);
            }
            go.SetActive(true);
            return component;
        }

        [Fact]
        public void ApplyTransformCopiesTheOriginsPose()
        {
            var origin = new GameObject("Origin").transform;
            origin.position = new Vector3(1, 2, 3);
            origin.rotation = Quaternion.Euler(0, 90, 0);
            origin.localScale = new Vector3(2, 2, 2);
            var copy = Make<ApplyTransform>("Copy", ("_origin", origin)).transform;

            // One engine step is enough for the copy to match the origin in position, rotation and
            // scale.
            EngineHost.Step();

            Assert.Equal(origin.position, copy.position);
            Assert.Equal(origin.rotation, copy.rotation);
            Assert.Equal(origin.localScale, copy.localScale);
        }

        [Fact]
        public void UVAnimationsPickTheCellOfTheirNode()
        {
            // Each call builds a fresh root with a Standard material and points _animatedNode at
            // the shared node. It applies any extra fields, then activates the root and steps once
            // before reading the renderer's material.
            Material Run<T>(Transform node, params (string, object)[] fields) where T : UVAnimation
            {
                var go = Scene.Root("UV");
                go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
                var uv = go.AddComponent<T>();
                TestUtils.Set(uv, "_animatedNode", node);
                foreach (var field in fields)
                {
                    TestUtils.Set(uv, field.Item1, field.Item2);
                }
                go.SetActive(true);
                EngineHost.Step();
                return go.GetComponent<Renderer>().material;
            }

            var node = new GameObject("Node").transform;
            node.localPosition = new Vector3(-0.05f, 0, 0);
            node.localScale = new Vector3(1, -0.02f, 1);

            var single = Run<UVAnimation>(node);
            Assert.Equal(new Vector2(0.25f, 0.25f), single.GetTextureScale("_MainTex"));
            Assert.Equal(new Vector2(0.25f, 0.25f), single.GetTextureOffset("_MainTex"));

            var multi = Run<UVAnimationMulti>(node, ("_attribute", UVAnimationMulti.AnimatedAttribute.ScaleY));
            Assert.Equal(new Vector2(0.5f, 0f), multi.GetTextureOffset("_MainTex"));
        }

        [Fact]
        public void EffectsEndThemselves()
        {
            // Unity's overloaded == makes a destroyed object compare equal to null, which is how
            // each part below checks that an effect removed its own GameObject.
            var animated = Make<Animator>("Animated");
            animated.gameObject.AddComponent<AutoDestroyAnimator>();
            animated.Play("Play");
            EngineHost.Step(2);
            animated.Play("Idle");
            EngineHost.Step(2);
            Assert.True(animated == null);

            var particles = new GameObject("Particles");
            new GameObject("Fx").AddComponent<ParticleSystem>().transform.SetParent(particles.transform);
            // The root is inactive while _additionalDelay is set, so the 0.5 s extra delay is in
            // place when AutoDestroyParticles wakes. The asserts require destruction after 1.4 s
            // and no later than 1.6 s of stepped time.
            particles.SetActive(false);
            TestUtils.Set(particles.AddComponent<AutoDestroyParticles>(), "_additionalDelay", 0.5f);
            particles.SetActive(true);
            EngineHost.StepSeconds(1.4f);
            Assert.True(particles != null);
            EngineHost.StepSeconds(0.2f);
            Assert.True(particles == null);

            var delayed = new GameObject("Delayed");
            var fx = new GameObject("Fx");
            fx.AddComponent<ParticleSystem>();
            fx.transform.SetParent(delayed.transform);
            // This object stays active, so DelayDisableParticles wakes as soon as it is added. The
            // assert below shows the child particle object is already inactive before
            // EnableParticles switches it on.
            var disabler = delayed.AddComponent<DelayDisableParticles>();
            TestUtils.Set(disabler, "_delay", 1f);
            var calledBack = false;
            disabler.Callback = () => calledBack = true;
            Assert.False(fx.activeSelf);
            disabler.EnableParticles();
            Assert.True(fx.activeSelf);
            // 1.1 s passes the 1 s _delay, after which the child must be inactive again and
            // Callback must have run.
            EngineHost.StepSeconds(1.1f);
            Assert.False(fx.activeSelf);
            Assert.True(calledBack);
        }

        [Fact]
        public void RandomAnimationOffsetSetsTheOffset()
        {
            var animator = Make<Animator>("Animated");
            animator.gameObject.AddComponent<RandomAnimationOffset>();
            EngineHost.Step();

            Assert.Contains(animator.parameters, p => p.name == "offset");
            Assert.InRange(animator.GetFloat("offset"), 0f, 1f);
        }

        [Fact]
        public void AnimationXmlSerializerRestoresTheSoundEvents()
        {
            // This MasterAudio instance is the one whose PlayingSounds the last asserts read.
            var audio = new GameObject("MasterAudio").AddComponent<MasterAudio>();
            // The name carries the "(Clone)" suffix that Unity gives instantiated copies. The
            // controller is still expected to hold Aglaia's two sound events, each targeting this
            // object.
            var go = new GameObject("CHA_Aglaia(Clone)");
            go.AddComponent<Animator>();
            var controller = go.AddComponent<BaseAnimationController>();

            var events = controller.AnimationEvents.Cast<SoundAnimationEvent>().ToArray();
            Assert.Equal(new[] { Sound.ChickHatch, Sound.SmallCharSleep }, events.Select(e => e.Sound));
            Assert.Equal("Base Layer.Brooding.ChickCreating", events[0].AnimationName);
            Assert.Equal(0.5f, events[0].TimeToPlay);
            Assert.All(events, e => Assert.Same(go, e.TargetGameObject));

            go.GetComponent<Animator>().Play("Base Layer.Brooding.ChickCreating");
            // The first event is timed 0.5 s into ChickCreating. At 0.4 s nothing plays, and by
            // 0.6 s exactly one sound, ChickHatch, plays at the object's transform.
            EngineHost.StepSeconds(0.4f);
            Assert.Empty(audio.PlayingSounds);
            EngineHost.StepSeconds(0.2f);
            Assert.Equal("ChickHatch", audio.PlayingSounds.Single().Key);
            Assert.Same(go.transform, audio.PlayingSounds.Single().Value);
        }
    }
}
