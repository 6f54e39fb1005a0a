/*
 * Core component for items the player drags: it reads the item's config entry by object name,
 * builds collision and graphics helpers, and adds floatation and a trigger drop detector in Start.
 * Drag code moves it through SwitchToDragCamera, StartSwitchingToMainCamera and
 * StopSwitchingToMainCamera, which switch both helpers and keep the rigidbody kinematic while
 * dragging. Interaction lookups answer from the config entry, and State saves position and water
 * data unless the object sits under a generator. The extension methods list the object with its
 * own serializable parts in a fixed order so group state can be restored by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.CharEditor;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Handles;
using DRARITEC.Crafties.Manipulation.Switch;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using DRARITEC.Generic.Monads;
using DRARITEC.Unity.Extensions;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    [RequireComponent(typeof(HandleProvider))]
    [RequireComponent(typeof(Rigidbody))]
    public class MovableObject : InteractiveObjectController, IStateSerializable
    {
        public string Id;
        /// <summary>
        /// All three events lose their subscribers in OnDestroy.
        /// </summary>
        public event Action<MovableObject> OnDragStartedCallback;
        public event Action<MovableObject, DropInfo> OnDragFinishedCallback;
        public event Action<MovableObject> OnPlacedCallback;

        /// <summary>
        /// Awake reads both injected dependencies, so injection has to happen before it runs.
        /// </summary>
        [Dependency]
        public IItemsConfig ItemsConfig { private get; set; }

        [Dependency]
        public MovableObjectSpawner Spawner { protected get; set; }

        [SerializeField]
        private MovableObjectsDropEnum _dropBehaviour;

        public MovableObjectsDropEnum MovableObjectsDropEnum { get { return _dropBehaviour; } }
        public MovableObject RerouteMovableObject { get; set; }

        [SerializeField]
        private bool _inWater;

        public bool InWater
        {
            get { return _inWater; }
            set { _inWater = value; }
        }

        [SerializeField]
        private Transform _waterFloationPos;

        /// <summary>
        /// World position of the float marker, taken once in Awake or restored from saved state.
        /// </summary>
        public Vector3 WaterFloatationPos { get; set; }
        
        private bool _isAttached;
        
        public bool IsAttached
        {
            get
            {
                return _isAttached;
            }
            // Also tells the collision helper, which hides the stand while attached.
            set 
            { 
                _isAttached = value;
                Collision.IsAttached = value;  
            }
        }

        public FloatMethod FloatMethod
        {
            get { return _itemInfo.FloatMethod; }
        }

        public HandState HandState
        {
            get { return _itemInfo.HandState; }
        }
        public ItemType ItemCurrentFlags
        {
            get { return _itemCurrentFlags; }
            set { _itemCurrentFlags = value; }
        }

        public Vector3 LastStablePos { get; set; }

        public MOCollision Collision { get; private set; }
        public MOGraphics Graphics { get; private set; }
        public HandleProvider HandleProvider { get; private set; }

        private ItemInfo _itemInfo;
        private ItemType _itemCurrentFlags;
        private Rigidbody _rigidbody;
        private InteractionDropDetector _interactionDrop;
        public InteractionDropDetector InteractionDrop { get { return _interactionDrop; } }

        /// <summary>
        /// Empty names allow placement, CantBePlaced forbids it, the water layer needs an item that
        /// floats, and any other name is checked against the config's forbidden list; a floating
        /// item dropped in water on a surface named Table passes unless Table is listed.
        /// </summary>
        public bool CanBePlacedAt(string surfaceName, int layer)
        {
            if (string.IsNullOrEmpty(surfaceName)) return true;

            if (surfaceName == "CantBePlaced")
                return false;

            if (layer == Layers.Water.LayerIndex && !_itemInfo.FloatMethod.IsFloatInWater())
                return false;

            return !_itemInfo.CantBePlacedAt.Contains(surfaceName);
        }

        public override void Awake()
        {
            // Unity appends (Clone) to instantiated copies, so Cup(Clone) becomes Cup before the
            // name serves as the config key below.
            name = name.Replace("(Clone)", string.Empty);
            base.Awake();

            if (_waterFloationPos != null)
                WaterFloatationPos = _waterFloationPos.transform.position;

            _rigidbody = GetComponent<Rigidbody>();

            HandleProvider = GetComponent<HandleProvider>();

            // Config lookup by the cleaned name; the helpers built next rely on children named
            // Collision, Stand and Graphics.
            _itemInfo = ItemsConfig.GetItemInfo(name);
            _itemCurrentFlags = _itemInfo.Type;

            Collision = new MOCollision(gameObject.FindChild("Collision"), gameObject.FindChild("Stand"));

            Graphics = new MOGraphics(this, gameObject.FindChild("Graphics"), _itemInfo.RotateState, Spawner.BlobShadowPrefab);
        }

        public override void Start()
        {
            base.Start();

            gameObject.AddComponent<Floatation>();

            // Character objects get no drop detector, so InteractionDrop stays null for them and
            // SetInteractionDrop does nothing.
            if (!(this is CharacterMovableObject))
            {
                // A copy of the collision on the Drop layer; its colliders become enabled triggers
                // so they sense other objects without pushing them.
                var dropDetector = Collision.CopyCollision(Layers.Drop.LayerIndex, "DropDetector");
                _interactionDrop = dropDetector.AddComponent<InteractionDropDetector>();
                dropDetector.AddComponent<StateDropDetector>();
                dropDetector.GetComponentsInChildren<Collider>().ForEach(c =>
                {    
                    c.isTrigger = true;
                    c.enabled = true;
                });
            }
           
            Graphics.Start();
        }

        public void OnDragStarted()
        {
            var items = GetComponentsInChildren<InteractiveObjectController>();
            foreach (var item in items)
            {
                item.DisableInteractiveObjects();
            }

            if (OnDragStartedCallback != null) OnDragStartedCallback(this);
        }

        /// <summary>
        /// Raises the callback and plays the drop sound, while OnDragFinish separately re-enables
        /// the interactions switched off in OnDragStarted.
        /// </summary>
        public void OnDragFinished(DropInfo dropInfo)
        {
            if (OnDragFinishedCallback != null) OnDragFinishedCallback(this, dropInfo);

            PlayPlacedSound(dropInfo);
        }

        protected virtual void PlayPlacedSound(DropInfo dropInfo)
        {
            // Only surface and plain drops make a sound; other drop types stay silent unless a
            // subclass overrides this.
            if(dropInfo.Type == DropType.Surface || dropInfo.Type == DropType.Drop) Sound.ItemDrop.Play();
        }

        public void OnDragFinish()
        {
            var items = GetComponentsInChildren<InteractiveObjectController>();
            foreach (var item in items)
            {
                item.EnableInteractiveObjects();
            }
        }

        public void SwitchToDragCamera()
        {
            EnablePhysics(false);
            Graphics.DragState = MODragState.DragCamera;
            Collision.DragState = MODragState.DragCamera;
        }

        public void StartSwitchingToMainCamera()
        {
            Graphics.DragState = MODragState.StartMainCamera;
            Collision.DragState = MODragState.StartMainCamera;
        }

        /// <summary>
        /// Final step: restores graphics and physics, then raises OnPlacedCallback.
        /// </summary>
        public void StopSwitchingToMainCamera()
        {
            Graphics.DragState = MODragState.MainCamera;
            Collision.DragState = MODragState.MainCamera;

            EnablePhysics(true);

            if (OnPlacedCallback != null) OnPlacedCallback(this);
        }

        public void EnablePhysics(bool enable)
        {
            // Does nothing on an object being destroyed and never turns physics on for an attached
            // object, which stays kinematic; turning physics off is allowed otherwise.
            if (IsDestroying)
                return;

            if (enable && IsAttached)
                return;

            _rigidbody.isKinematic = !enable;
        }

        public string[] GetInteractions()
        {
            return _itemInfo.Interactions.Select(interaction => interaction.Key).ToArray();
        }

        public InteractionResult GetInteractionWith(string other)
        {
            InteractionResult result;
            _itemInfo.Interactions.TryGetValue(other, out result);
            // Missing keys, or a stored null, fall back to NoInteraction, so callers never get
            // null.
            return result ?? InteractionResult.NoInteraction;
        }

        public List<StateChange> GetStateChangesWith(string other)
        {
            List<StateChange> result;
            _itemInfo.StateChanges.TryGetValue(other, out result);
            // A miss returns a new empty list rather than null; a hit returns the config's own
            // list.
            return result ?? new List<StateChange>();
        }

        public event Action<InteractiveObject> InteractionComplete;

        public void OnInteractionComplete(InteractiveObject otherObject)
        {
            if (InteractionComplete != null) InteractionComplete(otherObject);
        }

        private void OnDestroy()
        {
            OnDragFinishedCallback = null;
            OnDragStartedCallback = null;
            OnPlacedCallback = null;
        }

        public void SetInteractionDrop(bool enabling)
        {
            if (_interactionDrop != null)
                _interactionDrop.SetEnabled(enabling);
        }

        protected virtual Vector3 PositionForSaving { get { return transform.position; } }

        protected virtual bool IsNeedToSave
        {
            get
            {
                // Objects under a generator, found through either the base class or the interface,
                // are skipped by saving.
                return !(transform.parent != null &&
                         (transform.GetComponentInParent<Generators.GeneratorBase>() != null
                          || transform.GetComponentInParent<Generators.IItemGenerator>() != null));
            }
        }

        public UniqueId UniqueId { get; set; }

        public ObjectState State
        {
            get
            {
                // Null when the object is not to be saved; otherwise the position, water flag and
                // float position.
                if (!IsNeedToSave)
                    return null;

                return new ObjectState
                {
                    {"Position", new SerializedVector3(PositionForSaving)},
                    {"InWater", InWater},
                    {"WaterFloatationPos", new SerializedVector3(WaterFloatationPos)}
                };
            }
            set
            {
                // An object restored while sitting in a drop detector is first unparented and its
                // rotation reset, so the saved world position applies to a free object.
                if (transform.parent != null && transform.parent.GetComponent<IDropDetector>() != null)
                {
                    transform.parent = null;
                    transform.eulerAngles = Vector3.zero;
                }

                transform.position = ((SerializedVector3) value["Position"]).ToVector3();
                InWater = (bool) value["InWater"];
                WaterFloatationPos = ((SerializedVector3) value["WaterFloatationPos"]).ToVector3();
            }
        }
    }

    public static class MovableObjectExtensions
    {
        /// <summary>
        /// Yields the object first, then each serializable child whose nearest MovableObject is
        /// this one, skipping nested MovableObjects and their parts; the order follows
        /// GetComponentsInChildren, so saving and loading need the same hierarchy.
        /// </summary>
        public static IEnumerable<IStateSerializable> IterateStateSerializable(this MovableObject movableObject)
        {
            yield return movableObject;
            var serializables = movableObject.GetComponentsInChildren<IStateSerializable>();
            foreach (var serializable in serializables)
            {
                var sceneObject = serializable as SceneObject;
                if (sceneObject.GetComponentInParent<MovableObject>() == movableObject && !(sceneObject is MovableObject))
                    yield return serializable;
            }
        }

        public static void SetGroupState(this MovableObject movableObject, GroupState group)
        {
            // Group items are keyed by index into that sequence: key 0 is the object itself, key 1
            // its first own serializable part, and so on.
            var states = movableObject.IterateStateSerializable().ToArray();
            foreach (var item in group.Items)
            {
                states[item.Key].State = item.Value.State;
            }
        }
    }
}
