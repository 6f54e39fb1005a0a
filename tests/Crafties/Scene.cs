using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties;
using DRARITEC.Crafties.CameraControllers;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Switch;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using Player;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace Tests.Crafties
{
    /// <summary>
    /// The boot scene as the start builds it, and the few objects of a location.
    /// </summary>
    public static class Scene
    {
        /// <summary>GameMain's container.</summary>
        public static Container Container
        {
            get { return (Container)SceneObject.Builder; }
        }

        /// <summary>Starts the game with no saved state: the boot scene is loaded and started.</summary>
        public static void Boot()
        {
            PlayerPrefs.DeleteAll();
            Restart();
        }

        /// <summary>Starts the game again over what PlayerPrefs kept.</summary>
        public static void Restart()
        {
            EngineHost.Reset();
            BootScene.Load();
            EngineHost.Step();
        }

        /// <summary>Switches to a location and runs the frames that load it and start its objects.</summary>
        public static void SwitchTo(string location)
        {
            Container.Resolve<SceneController>().SwitchScene(location);
            EngineHost.Step(3);
        }

        /// <summary>
        /// Registers a location: a Scroll Controller carrying the Main Camera, a MovableObjectSpawner with a prefab of
        /// each item named in prefabs and of each character of the cast, the designer's items at their places under
        /// PROPS (characters under CHARACTERS), and SCENE_SETTINGS with the guids of their state-keeping objects ("guid",
        /// then "guid/1" and on for the parts). Dress, if given, adds to each item and prefab what it holds beyond its
        /// Collision, Stand and Graphics. Returns the builder, for a test that builds more into the location.
        /// </summary>
        public static Action Location(string name, string[] prefabs, Action<MovableObject> dress, params (string Item, string Guid, Vector3 Position)[] items)
        {
            Action build = () =>
            {
                var scroll = new GameObject("Scroll Controller");
                scroll.AddComponent<ScrollController>();
                var camera = Child("Main Camera", scroll);
                camera.tag = "MainCamera";
                camera.transform.localPosition = new Vector3(0f, 0f, -10f);
                camera.AddComponent<Camera>();
                camera.AddComponent<GestureController>();
                camera.AddComponent<AnimatedZoomHelper>();

                var spawnable = new List<MovableObject>();
                foreach (var prefab in prefabs.Union(Container.Resolve<ObjectIndexer>().CharsInfo.Select(c => c.Name)))
                {
                    var item = Item(prefab);
                    dress?.Invoke(item);
                    EngineHost.RegisterPrefab("Items/" + prefab, item.gameObject);
                    spawnable.Add(item);
                }
                TestUtils.Set(new GameObject("MovableObjectSpawner").AddComponent<MovableObjectSpawner>(), "_objects", spawnable);

                var props = new GameObject("PROPS");
                var characters = new GameObject("CHARACTERS");
                new GameObject("STATIC");
                var guids = new List<SceneConfig.SceneObjectGuid>();
                foreach (var placed in items)
                {
                    var item = Item(placed.Item);
                    dress?.Invoke(item);
                    item.transform.SetParent((placed.Item.StartsWith("CHA_") ? characters : props).transform, false);
                    item.transform.position = placed.Position;
                    var parts = item.IterateStateSerializable().Cast<SceneObject>().ToArray();
                    for (var i = 0; i < parts.Length; i++)
                    {
                        guids.Add(new SceneConfig.SceneObjectGuid { Object = parts[i], Guid = i == 0 ? placed.Guid : placed.Guid + "/" + i });
                    }
                }
                TestUtils.Set(new GameObject("SCENE_SETTINGS").AddComponent<SceneConfig>(), "_guids", guids.ToArray());
            };
            EngineHost.RegisterScene(name, build);
            return build;
        }

        /// <summary>
        /// An item as its prefab holds it: a MovableObject (a CharacterMovableObject for "CHA_"), with its Collision,
        /// Stand and Graphics. Made inside a scene builder, it wakes with the scene.
        /// </summary>
        public static MovableObject Item(string name)
        {
            var go = new GameObject(name);
            var item = name.StartsWith("CHA_") ? go.AddComponent<CharacterMovableObject>() : go.AddComponent<MovableObject>();
            var collision = Child("Collision", go);
            collision.layer = name.StartsWith("CHA_") ? Layers.Characters.LayerIndex : Layers.Props.LayerIndex;
            collision.AddComponent<BoxCollider>();
            Child("Stand", go);
            Child("Graphics", go);
            return item;
        }

        public static T Find<T>(string name) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
        }

        /// <summary>An inactive root: what is built under it wakes when it is activated, as a loaded scene does.</summary>
        public static GameObject Root(string name)
        {
            var root = new GameObject(name);
            root.SetActive(false);
            return root;
        }

        /// <summary>An open/close prop: its animator, switch and controller.</summary>
        public static OpenCloseController Doors(GameObject prop)
        {
            prop.AddComponent<Animator>();
            prop.AddComponent<AnimationOpenCloseSwitch>();
            return prop.AddComponent<OpenCloseController>();
        }

        public static GameObject Child(string name, GameObject parent = null, string layer = null)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent != null ? parent.transform : null, false);
            if (layer != null) go.layer = LayerMask.NameToLayer(layer);
            return go;
        }
    }
}
