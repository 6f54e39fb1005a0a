/*
 * Shared spawning loop for item generators. Subclasses supply spots through IsFree,
 * GetFreeTransform and ReturnTransform, and the base spawns _item there after a delay whenever a
 * spot is free and the indexer allows a new element. Each spawned object is stored with its spot
 * in _attachStore, and dragging it away returns the spot. Generation is retried on unpause, after
 * each generation, after each drag release and when an extra copy of the item is despawned.
 * MultiGeneratorV2 rotates through a list of spots, skipping any whose item generator is not free.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using DRARITEC.Generic.Extensions;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Generators {

    public abstract class GeneratorBase : SceneObject {
        [SerializeField] private float _seconds;
        [SerializeField] protected string _item;
        [SerializeField] private bool _generateOnStart;
        [SerializeField] private bool _paused;
        [SerializeField] private bool _forcedSpawn;
        /// <summary>
        /// Timed generation plays the grow sound and spawns with an elastic ease when this is set;
        /// immediate generation never animates.
        /// </summary>
        [SerializeField] private bool _animatedGeneration = true;
        /// <summary>
        /// Decides whether the spot is released as soon as dragging starts or only after a drop
        /// that found a target.
        /// </summary>
        [SerializeField] private DragStartType _dragStartType;
        [SerializeField] private Sound _pickSound = Sound.None;
        [SerializeField] private Sound _growSound = Sound.None;

        public event Action<MovableObject> OnGeneratedCallback;
        public event Action<GeneratorBase> OnObjectDragCallback;
        [Dependency]
        public MovableObjectSpawner MovableObjectSpawner { private get; set; }
        [Dependency]
        public ObjectIndexer ObjectIndexer { protected get; set; }

        protected abstract bool IsFree { get; }

		/// <summary>
		/// Prevents a second timed coroutine from starting while one is waiting.
		/// </summary>
		private bool _isInProgress = false;

		/// <summary>
		/// Maps each generated object to the spot it occupies, so that spot can be returned when
		/// the object leaves.
		/// </summary>
		private readonly Dictionary<MovableObject, Transform> _attachStore = new Dictionary<MovableObject, Transform>(8);

        public bool Paused {
            get {
                return _paused;
            }
            // Pausing cancels a pending generation; unpausing schedules a new one at once if
            // generation is possible.
            set {
                _paused = value;
                if (_paused) {
                    _isInProgress = false;
                    StopAllCoroutines();
                }
                else TryToGenerate();
            }
        }

        public void Start() {
            ObjectIndexer.OnObjectDespawnCallback += OnGeneratedObjectDestroyed;
            // With _generateOnStart, every available spot is filled immediately. A timed
            // generation follows only if a spot is still free.
            TryToGenerate(_generateOnStart);
        }

        public void OnDestroy() {
            ObjectIndexer.OnObjectDespawnCallback -= OnGeneratedObjectDestroyed;
        }

        /// <summary>
        /// The guard is cleared before retrying so the retry can start the next cycle.
        /// </summary>
        private IEnumerator Generate() {
            _isInProgress = true;
            yield return new WaitForSeconds(_seconds);
            GenerateItem(_animatedGeneration);
            _isInProgress = false;
            TryToGenerate();
        }

        /// <summary>
        /// Does nothing unless a spot is free and a new element may appear. An IItemGenerator above
        /// the spot may produce the object itself; only spawner-made objects are parented, attached
        /// and hooked to drag events, but every result is stored in _attachStore.
        /// </summary>
        public void GenerateItem(bool animate = false) {
            if (CanGenerate()) {
                if (animate) _growSound.Play(transform);
                var freeTransform = GetFreeTransform();
                MovableObject movableObject = null;
                var itemGenerator = freeTransform.GetComponentInParent<IItemGenerator>();
                if (itemGenerator != null) {
                    movableObject = itemGenerator.Generate(_item);
                }
                if (movableObject == null) {
                    movableObject = MovableObjectSpawner.Spawn(_item, freeTransform.position,
                    animate ? Ease.InOutElastic : Ease.Unset, PhysicsSpawnState.Disabled,
                    SpawnReason.Generator);
                    movableObject.transform.parent = freeTransform;
                    movableObject.transform.localEulerAngles = Vector3.zero;                    
                    movableObject.IsAttached = true;

                    movableObject.OnDragStartedCallback += OnMovableObjectDragStartedPlaySound;
                    if (_dragStartType == DragStartType.Start)
                        movableObject.OnDragStartedCallback += OnMovableObjectDragStarted;
                    else if (_dragStartType == DragStartType.Finished)
                        movableObject.OnDragFinishedCallback += OnMovableObjectDragFinished;
                }
                _attachStore[movableObject] = freeTransform;
                

                if (OnGeneratedCallback != null)
                    OnGeneratedCallback.Invoke(movableObject);
            }
        }
		
		private void OnMovableObjectDragStartedPlaySound(MovableObject movable) {
            _pickSound.Play(transform);
        }
		
        /// <summary>
        /// A drop that found nothing keeps the object on its spot. Any other drop releases the
        /// spot, but the object is unparented only for a surface drop or when it is being
        /// destroyed.
        /// </summary>
        private void OnMovableObjectDragFinished(MovableObject movable, DropInfo dropInfo) {
            if (dropInfo.Type != DropType.NotFound) {
                DragStarted(movable, 
                    dropInfo.Type == DropType.Surface ||
                    movable.IsDestroying);
            }
        }

        private void OnMovableObjectDragStarted(MovableObject movable) {
            DragStarted(movable, true);
        }

        /// <summary>
        /// All three handlers are removed whichever were added, so the object stops reporting to
        /// this generator. The spot is returned before its store entry is removed, and a retry
        /// follows the drag notification.
        /// </summary>
        private void DragStarted(MovableObject movable, bool detach) {
            movable.OnDragStartedCallback -= OnMovableObjectDragStartedPlaySound;
            movable.OnDragFinishedCallback -= OnMovableObjectDragFinished;
            movable.OnDragStartedCallback -= OnMovableObjectDragStarted;
            ReturnTransform(_attachStore[movable]);
            _attachStore.Remove(movable);
            if (detach) {
                movable.transform.parent = null;
                movable.IsAttached = false;
            }

            if (OnObjectDragCallback != null)
                OnObjectDragCallback.Invoke(this);

            TryToGenerate();
        }

        /// <summary>
        /// Only despawns of extra copies of this generator's own item trigger a retry.
        /// </summary>
        private void OnGeneratedObjectDestroyed(string itemName, bool extra) {
            if (extra && itemName == _item) {
                TryToGenerate();
            }
            
        }

        //concrete implementation
        protected abstract Transform GetFreeTransform();
        protected abstract void ReturnTransform(Transform freeTransform);

        /// <summary>
        /// With immediate set, GenerateItem repeats until no spot is free or no element is
        /// available. The timed path then starts only if nothing is pending and the generator is
        /// not paused. For example, three usable spots with availability allowed yield three
        /// objects at once.
        /// </summary>
        public void TryToGenerate(bool immediate = false) {
            if (immediate)
                while (CanGenerate()) GenerateItem();
            if (CanGenerate() && !_isInProgress && !_paused)
                StartCoroutine(Generate());
        }

        private bool CanGenerate() {
            // _forcedSpawn skips the indexer's availability check, but never the free-spot check.
            return IsFree && (_forcedSpawn || ObjectIndexer.IsNewElementAvailable(_item));
        }
    }

    /// <summary>
    /// Queue entry for one MultiGeneratorV2 spot. It is usable when no IItemGenerator sits above
    /// the spot or that generator reports free, and the lookup happens once at construction.
    /// </summary>
    struct MultiGeneratorQueueElement {
        public Transform Transform;
        IItemGenerator _itemGenerator;

        public MultiGeneratorQueueElement(Transform t) {
            Transform = t;
            _itemGenerator = t.GetComponentInParent<IItemGenerator>();
        }

        public bool IsValid {
            get { return _itemGenerator == null || _itemGenerator.IsFree; }
        }
    }

    public class MultiGeneratorV2 : GeneratorBase {
        [SerializeField]
        private Transform[] _transforms;
        [SerializeField]
        private bool _random = false;

        private List<MultiGeneratorQueueElement> _queue;

        public override void Awake() {
            base.Awake();
            // With _random, the spot order is shuffled once. The queue keeps that order after
            // that, and returned spots go to its end.
            if (_random) _transforms.Shuffle();
            _queue = _transforms.Select(t => new MultiGeneratorQueueElement(t)).ToList();
        }

        protected override bool IsFree {
            get {
                return _queue.Count > 0 && _queue.Any(e => e.IsValid);
            }
        }

        /// <summary>
        /// Takes the first usable spot and removes it so it cannot be handed out twice; unusable
        /// spots ahead of it keep their places.
        /// </summary>
        protected override Transform GetFreeTransform() {
            var t = _queue.First(e => e.IsValid);
            _queue.Remove(t);
            return t.Transform;
        }

        protected override void ReturnTransform(Transform freeTransform) {
            _queue.Add(new MultiGeneratorQueueElement(freeTransform));
        }

        private float _accumulator;
        /// <summary>
        /// Retries roughly once per second, so spots whose IItemGenerator becomes free are picked
        /// up without another event. Subtracting one keeps leftover time, for example 1.03 becomes
        /// 0.03.
        /// </summary>
        public void Update() {
            _accumulator += Time.deltaTime;
            if (_accumulator > 1.0f) {
                _accumulator--;
                TryToGenerate();
            }
        }
    }
}
