using System.Collections.Generic;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Spawn;
using UnityEngine;

namespace Tests.Crafties.Manipulation
{
    /// <summary>
    /// A location's few objects as its scene would hold them, over the boot scene, and touches fed a frame
    /// each. The main camera looks at the plane z = 0 from z = -10; the ground is a wall behind it.
    /// </summary>
    internal static class Location
    {
        public static readonly List<MovableObject> Prefabs = new List<MovableObject>();
        private static GameObject _prefabRoot;

        /// <summary>The boot scene, then a ground, and what the spawner makes: effects and the items registered as prefabs.</summary>
        public static void Boot()
        {
            Scene.Boot();
            Prefabs.Clear();
            _prefabRoot = Scene.Root("Prefabs");
            var spawner = Object.FindObjectOfType<MovableObjectSpawner>();
            TestUtils.Set(spawner, "_objects", Prefabs);
            spawner.InteractionEffectPrefab = Scene.Child("Effect", _prefabRoot);
            spawner.FloatAnimation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));
            spawner.ForestFloatingEffectPrefab = Scene.Child("Float", _prefabRoot);
            Scene.Child("FloatSlot", spawner.ForestFloatingEffectPrefab).AddComponent<FloatingSlotAnimator>();
            spawner.ForestFloatingOnlySlotEffectPrefab = spawner.ForestFloatingEffectPrefab;
            Box("Ground", null, "Default", new Vector3(0f, 0f, 2f)).transform.localScale = new Vector3(100f, 100f, 1f);
            EngineHost.Step();
        }

        /// <summary>A child with a unit box collider at the local position.</summary>
        public static GameObject Box(string name, GameObject parent, string layer, Vector3 localPosition = default(Vector3))
        {
            var go = Scene.Child(name, parent, layer);
            go.transform.localPosition = localPosition;
            go.AddComponent<BoxCollider>();
            return go;
        }

        /// <summary>An item as a location holds it: collision, stand and graphics, on the Props layer.</summary>
        public static T Item<T>(string name, GameObject parent, Vector3 position) where T : MovableObject
        {
            var go = Scene.Child(name, parent, "Props");
            go.transform.position = position;
            Scene.Child("Collision", go, "Props").AddComponent<BoxCollider>();
            Scene.Child("Stand", go, "Props");
            Scene.Child("Graphics", go, "Props");
            return go.AddComponent<T>();
        }

        public static MovableObject Item(string name, GameObject parent, Vector3 position)
        {
            return Item<MovableObject>(name, parent, position);
        }

        /// <summary>An item the spawner can make by name.</summary>
        public static MovableObject Prefab(string name)
        {
            var prefab = Item(name, _prefabRoot, Vector3.zero);
            Prefabs.Add(prefab);
            return prefab;
        }

        /// <summary>A slot in front of its owner, so that what it holds is touched before the owner.</summary>
        public static T Slot<T>(string name, GameObject owner, ItemType accepted) where T : SlotDropDetector
        {
            var go = Box(name, owner, "Drop", new Vector3(0f, 0f, -0.5f));
            go.GetComponent<BoxCollider>().isTrigger = true;
            var slot = go.AddComponent<T>();
            slot.AcceptedFlags = accepted;
            return slot;
        }

        /// <summary>A UI widget in front of the UI camera, over the screen point of a world point.</summary>
        public static GameObject Widget(string name, GameObject parent, Vector3 world)
        {
            var screen = Screen(world);
            var widget = Box(name, parent, "UI");
            widget.transform.position = GameObject.Find("UI Root/Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1f));
            return widget;
        }

        public static Vector2 Screen(Vector3 world)
        {
            return Camera.main.WorldToScreenPoint(world);
        }

        public static void Touch(TouchPhase phase, Vector3 world, int frames = 1)
        {
            EngineHost.Touch(phase, Screen(world));
            EngineHost.Step(frames);
        }

        /// <summary>A touch from one point to another; the drop settles in the frames after.</summary>
        public static void Drag(Vector3 from, Vector3 to)
        {
            Touch(TouchPhase.Began, from, 10);
            Touch(TouchPhase.Moved, (from + to) / 2f);
            Touch(TouchPhase.Moved, to);
            Touch(TouchPhase.Ended, to, 20);
        }

        public static void Tap(Vector3 at)
        {
            Touch(TouchPhase.Began, at);
            Touch(TouchPhase.Ended, at, 5);
        }
    }
}
