/*
 * Makes a movable object float on water. Drag events decide whether the object ended in water and
 * where, and the placed event then parents it under a spawned floating effect at that point.
 * _startFloating and _startFloatingPos carry that decision from OnDragFinished or Start to
 * OnMovableObjectPlaced, which clears the flag after use. Awake subscribes to the object's
 * callbacks and OnDestroy removes them. Picking the object up again detaches it and destroys the
 * effect.
 */
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using UnityDI.SceneObjectBinding;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation {
    public class Floatation : SceneObject {
        [Dependency]
        public MovableObjectSpawner Spawner { protected get; set; }

        [Dependency]
        public ObjectIndexer ObjectIndexer { protected get; set; }
        
        [Dependency]
        public SceneController SceneController { protected get; set; }

        private MovableObject _movable;
        private bool _startFloating;
        private Vector3 _startFloatingPos;
        private GameObject _floatingPoint;

        public override void Awake() {
            base.Awake();
            _movable = GetComponent<MovableObject>();
            _movable.OnDragStartedCallback += OnDragStarted;
            _movable.OnDragFinishedCallback += OnDragFinished;
            _movable.OnPlacedCallback += OnMovableObjectPlaced;
        }

		private void Start() {
			// An object already in water at start resumes floating at its stored position. A
			// character whose recorded scene is not the current scene is left as it is.
			if (_movable.InWater) {
				var isInCurrentScene = true;
				if (_movable is CharacterMovableObject) {
					var sceneName = ObjectIndexer.PanelState.Characters[name];
					isInCurrentScene = sceneName == SceneController.CurrentScene;
				}
				if (!isInCurrentScene) {
					return;
                }
                _startFloating = true;
                _startFloatingPos = _movable.WaterFloatationPos;
				OnMovableObjectPlaced(_movable);
			}
		}
		
		private void OnDestroy() {
			_movable.OnDragStartedCallback -= OnDragStarted;
			_movable.OnDragFinishedCallback -= OnDragFinished;
			_movable.OnPlacedCallback -= OnMovableObjectPlaced;
		}

        private void OnDragStarted(MovableObject movable) {
            if (_floatingPoint != null) {
                transform.parent = null;
                Destroy(_floatingPoint);
            }
        }

        private void OnDragFinished(MovableObject movable, DropInfo dropInfo) {
            // A drop onto a water surface floats unless the float method is
            // StayOnFloorWithoutEffect. A drop that found nothing keeps floating only if the
            // object was already in water.
            var waterSurface = dropInfo.Type == DropType.Surface
                               && dropInfo.SurfaceInfo.InWater
                               && _movable.FloatMethod != FloatMethod.StayOnFloorWithoutEffect;
            var movableHandleWater = dropInfo.Type == DropType.NotFound && _movable.InWater;

            // InWater and the pending-float flag are set together, so any other kind of drop
            // clears both.
            _movable.InWater = _startFloating = waterSurface || movableHandleWater;
            if (waterSurface) {
                _startFloatingPos = dropInfo.SurfaceInfo.WaterHitPoint;
                _movable.WaterFloatationPos = _startFloatingPos;
            }
            else if (movableHandleWater) {
                _startFloatingPos = _movable.WaterFloatationPos;
            }
        }
		
        /// <summary>
        /// Acts only when a float is pending. The splash, effect and parenting happen once, and the
        /// flag is reset whether or not they ran.
        /// </summary>
        private void OnMovableObjectPlaced(MovableObject movable) {
            if (_startFloating) {
                Sound.WaterSplash.Play(transform);
                // Only FloatInWaterWithoutEffect gets the slot-only prefab; every other method,
                // including both StayOnFloor variants, gets the graphics prefab.
                _floatingPoint = CreateEffect(_movable.FloatMethod != FloatMethod.FloatInWaterWithoutEffect);
                _floatingPoint.transform.position = _startFloatingPos;
                // The object is parented to the prefab's FloatSlot child so it follows that
                // child's motion, and its rigidbody is made kinematic so physics does not move it
                // away.
                var target = _floatingPoint.transform.Find("FloatSlot");
                transform.parent = target;
                _movable.GetComponent<Rigidbody>().isKinematic = true;
                // StayOnFloor disables the slot's bobbing animator, so the object stays still at
                // the water point.
                if (_movable.FloatMethod == FloatMethod.StayOnFloor)
                    target.GetComponent<FloatingSlotAnimator>().enabled = false;
                if (_movable.FloatMethod == FloatMethod.FloatInWater || _movable.FloatMethod == FloatMethod.FloatInWaterWithoutEffect)
                    _movable.HandleProvider.OnPlaced(_movable);
            }
            _startFloating = false;
        }

        private GameObject CreateEffect(bool graphics) {
            var prefab = graphics
                ? Spawner.ForestFloatingEffectPrefab
                : Spawner.ForestFloatingOnlySlotEffectPrefab;
            return Unity.GameObjectUtils.InstantiatePrefab(prefab);
        }
    }
}
