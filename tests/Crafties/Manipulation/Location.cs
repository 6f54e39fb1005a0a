using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DRARITEC;
using DRARITEC.Crafties;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.CameraControllers;
using DRARITEC.Crafties.CharEditor;
using DRARITEC.Crafties.CloudSave;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.InApp;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Notification;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.UI;
using NodeCanvas.StateMachines;
using UnityEngine;

namespace Tests.Crafties.Manipulation
{
    /// <summary>
    /// GameMain's boot scene, a location's few objects as its scene would hold them, and touches fed a
    /// frame each. The camera looks at the plane z = 0 from z = -10; the ground is a wall behind it.
    /// </summary>
    internal static class Location
    {
        public static readonly List<MovableObject> Prefabs = new List<MovableObject>();
        private static GameObject _prefabRoot;

        public static MovableObjectSpawner Spawner
        {
            get { return Object.FindObjectOfType<MovableObjectSpawner>(); }
        }

        public static void Boot()
        {
            EngineHost.Reset();
            Prefabs.Clear();
            EngineHost.RegisterScene("Boot", BuildBoot);
            Application.LoadLevel("Boot");
            EngineHost.Step();
            _prefabRoot = Root("Prefabs");
            var spawner = Spawner;
            spawner.InteractionEffectPrefab = Child("Effect", _prefabRoot);
            spawner.FloatAnimation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));
            spawner.ForestFloatingEffectPrefab = Child("Float", _prefabRoot);
            Child("FloatSlot", spawner.ForestFloatingEffectPrefab).AddComponent<FloatingSlotAnimator>();
            spawner.ForestFloatingOnlySlotEffectPrefab = spawner.ForestFloatingEffectPrefab;
            Box("Ground", null, "Default", new Vector3(0f, 0f, 2f)).transform.localScale = new Vector3(100f, 100f, 1f);
            EngineHost.Step();
        }

        // The objects that GameMain's container looks up by name; the UI camera comes before the main
        // camera, so that its OnPress reaches GestureController in the frame the touch begins.
        private static void BuildBoot()
        {
            var gameMain = Child("GameMain");
            gameMain.AddComponent<GameMain>();
            gameMain.AddComponent<CraftiesConfig>();
            Child("MasterAudio", gameMain).AddComponent<MasterAudio>().musicPlaylists.Add(new MasterAudio.Playlist { playlistName = "Default" });
            TestUtils.Set(gameMain.AddComponent<MusicController>(), "_playlistController", Child("PlaylistController", gameMain).AddComponent<PlaylistController>());

            var uiCamera = Child("Camera", Child("UI Root")).AddComponent<Camera>();
            uiCamera.orthographic = true;
            uiCamera.depth = 1f;
            uiCamera.cullingMask = LayerMask.GetMask("UI");
            uiCamera.gameObject.AddComponent<UICamera>();

            var mainCamera = Child("Main Camera", Child("Scroll Controller"));
            mainCamera.transform.parent.gameObject.AddComponent<ScrollController>();
            mainCamera.tag = "MainCamera";
            mainCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<GestureController>();
            mainCamera.AddComponent<AnimatedZoomHelper>();

            var spawner = Child("MovableObjectSpawner").AddComponent<MovableObjectSpawner>();
            TestUtils.Set(spawner, "_objects", Prefabs);

            var sceneController = Child("SceneController");
            sceneController.AddComponent<SceneController>();
            sceneController.AddComponent<PlayerPrefsStateSerializer>();
            TestUtils.Set(sceneController.AddComponent<ObjectIndexer>(), "_charsInfo", new CharInfo[0]);

            var ui = Child("UIController");
            ui.AddComponent<FSMOwner>();
            var uiController = ui.AddComponent<UIController>();
            TestUtils.Set(uiController, "_messagePopup", Hidden("MessagePopup", ui).AddComponent<MessagePopup>());
            TestUtils.Set(uiController, "_purchaseFullVersionPopup", Hidden("PurchaseFullVersionPopup", ui).AddComponent<Popup>());
            var panel = Child("CharacterPanel", ui);
            panel.AddComponent<CharacterPanelTweener>();
            var scrollView = Child("ScrollView", panel).AddComponent<UIScrollView>();
            Child("Grid", scrollView.gameObject).AddComponent<UIGrid>();
            TestUtils.Set(panel.AddComponent<CharacterPanelPopup>(), "_scrollView", scrollView);

            Child("SCENE_SETTINGS").AddComponent<SceneConfig>();

            var editor = Child("CharacterEditor");
            TestUtils.Set(editor.AddComponent<TextureEditor>(), "_characterEditorPopup", Hidden("CharacterEditorPopup", editor).AddComponent<CharacterEditorPopup>());
            TestUtils.Set(editor.AddComponent<PanelTiles>(), "_tilesGoList", new List<GameObject>());
            TestUtils.Set(editor.AddComponent<PanelTools>(), "_tools", new List<PanelToolContainer>());
            var palette = editor.AddComponent<PanelPalette>();
            TestUtils.Set(palette, "_colorsGoList", new List<GameObject>());
            var paletteCircle = Child("Palette", editor, "CharacterEditor");
            paletteCircle.AddComponent<SphereCollider>();
            TestUtils.Set(palette, "_palette", paletteCircle);
            TestUtils.Set(palette, "_dragDropRoot", Child("DragDropRoot", editor));

            Child("GAv3").AddComponent<GoogleAnalyticsV3>();
            Child("IxroLixMain").AddComponent(typeof(GameMain).Assembly.GetType("DRARITEC.Crafties.Statistics.IxroLixInitializer"));
            TestUtils.Set(Child("InAppPurchase").AddComponent<InAppPurchaseManager>(), "_inAppInfos", new InAppInfo[0]);
            Child("CloudSaveManager").AddComponent<CloudSaveManager>();
            TestUtils.Set(Child("NotificationManager").AddComponent<NotificationManager>(), "_notificationInfos", new[] { new NotificationInfo { Condition = "Reminder", Descriptions = new[] { "REMINDER_1", "REMINDER_2", "REMINDER_3" } } });
        }

        /// <summary>An inactive root: what is built under it wakes when it is activated, as a loaded scene does.</summary>
        public static GameObject Root(string name)
        {
            var root = new GameObject(name);
            root.SetActive(false);
            return root;
        }

        public static GameObject Child(string name, GameObject parent = null, string layer = null)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent != null ? parent.transform : null, false);
            if (layer != null) go.layer = LayerMask.NameToLayer(layer);
            return go;
        }

        /// <summary>A child with a unit box collider at the local position.</summary>
        public static GameObject Box(string name, GameObject parent, string layer, Vector3 localPosition = default(Vector3))
        {
            var go = Child(name, parent, layer);
            go.transform.localPosition = localPosition;
            go.AddComponent<BoxCollider>();
            return go;
        }

        private static GameObject Hidden(string name, GameObject parent)
        {
            var go = Child(name, parent);
            go.SetActive(false);
            return go;
        }

        /// <summary>An item as a location holds it: collision, stand and graphics, on the Props layer.</summary>
        public static T Item<T>(string name, GameObject parent, Vector3 position) where T : MovableObject
        {
            var go = Child(name, parent, "Props");
            go.transform.position = position;
            Child("Collision", go, "Props").AddComponent<BoxCollider>();
            Child("Stand", go, "Props");
            Child("Graphics", go, "Props");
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

        public static T Slot<T>(string name, GameObject owner, ItemType accepted) where T : SlotDropDetector
        {
            var go = Child(name, owner, "Drop");
            go.AddComponent<BoxCollider>().isTrigger = true;
            var slot = go.AddComponent<T>();
            slot.AcceptedFlags = accepted;
            return slot;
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
