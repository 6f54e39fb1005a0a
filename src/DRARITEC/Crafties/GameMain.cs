using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.CameraControllers;
using DRARITEC.Crafties.CharEditor;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Surface;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.UI;
using DRARITEC.Crafties.UserInput;
using DRARITEC.Unity.DebugUtils;
using NodeCanvas.StateMachines;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using DRARITEC.Crafties.Statistics;
using DRARITEC.Crafties.InApp;
using DRARITEC.Crafties.CloudSave;
using DRARITEC.Crafties.Notification;

namespace DRARITEC.Crafties
{
    public class GameMain : MonoBehaviour
    {
        private SceneObjectBuilder _container;
        private IInputController _inputController;

        public void Awake()
        {
            SetupContainer();
            _container.Resolve<InAppPurchaseManager>().Init();
        }

        public void Start()
        {
            DebugDraw.Instance.SetRendererType(DebugDraw.RendererType.DEBUG);
            DebugDraw.Instance.DepthTest = true;
            DebugDraw.Instance.Duration = 3f;

            DontDestroyOnLoad(gameObject);

            _inputController = _container.Resolve<IInputController>();
            _container.Resolve<ICloudSaveController>().Init();
            _container.Resolve<StatsCollector>().Init();
        }

        public void Update()
        {
            _inputController.Update();
        }

        private void SetupContainer()
        {
            _container = new SceneObjectBuilder();

            _container.RegisterInstance<Container>(_container);
            _container.RegisterSingleton<IInputController, InputController>();
            _container.RegisterSingleton<AudioSettings>();
            _container.RegisterType<ObjectManipulator>();
            _container.RegisterType<ISurfaceFinder, SurfaceFinder>();

            _container.RegisterSceneObject<CraftiesConfig>("GameMain");
            _container.RegisterSceneObject<Camera>("Main Camera");
            _container.RegisterSceneObject<GestureController>("Main Camera");
            _container.RegisterSceneObject<AnimatedZoomHelper>("Main Camera");
            _container.RegisterSceneObject<MusicController>("GameMain");
            _container.RegisterSceneObject<ScrollController>("Scroll Controller");
            _container.RegisterSceneObject<MovableObjectSpawner>("MovableObjectSpawner");
            _container.RegisterSingleton<IItemsConfig, ItemsConfig>();
            _container.RegisterSceneObject<SceneController>("SceneController");
            _container.RegisterSceneObject<FSMOwner>("UIController", "UiFsm");
            _container.RegisterSceneObject<UIController>("UIController");
            _container.RegisterSceneObject<SceneConfig>("SCENE_SETTINGS");
            _container.RegisterSceneObject<Camera>("UI Root/Camera", "UICamera");
            _container.RegisterSceneObject<TextureEditor>("CharacterEditor");
            _container.RegisterSceneObject<PanelTiles>("CharacterEditor");
            _container.RegisterSceneObject<PanelTools>("CharacterEditor");
            _container.RegisterSceneObject<PanelPalette>("CharacterEditor");
            _container.RegisterInstance(new ObjectManipulatorFactory(_container));
            _container.RegisterType<EditorConfig>();
            _container.RegisterSceneObject<IStateSerializer>("SceneController");
            _container.RegisterSceneObject<ObjectIndexer>("SceneController");
            _container.RegisterSingleton<StatsCollector>();
            _container.RegisterType<IStatSender, IxroLixSender>("IxroLix");
            _container.RegisterType<IStatSender, GaStatSender>("GoogleAnalytics");
            _container.RegisterSceneObject<GoogleAnalyticsV3>("GAv3");
            _container.RegisterSceneObject<IxroLixInitializer>("IxroLixMain");
            _container.RegisterSceneObject<InAppPurchaseManager>("InAppPurchase");
            _container.RegisterSceneObject<CloudSaveManager>("CloudSaveManager");
            _container.RegisterSceneObject<NotificationManager>("NotificationManager");

#if !UNITY_EDITOR
            Debug.Log("Using native touches");
            _container.RegisterSingleton<ITouchProvider, UnityTouchProvider>();
#else
            _container.RegisterSingleton<ITouchProvider, UnityTouchProvider>();
#endif
            _container.RegisterSingleton<ICloudSaveController, CloudSaveControllerDisabled>();
        }

        public void OnLevelWasLoaded(int unused)
        {
            SceneDependentCache.Clear();
        }

        public void OnApplicationQuit()
        {
            _container.Resolve<StatsCollector>().Dispose();
        }
    }
}
