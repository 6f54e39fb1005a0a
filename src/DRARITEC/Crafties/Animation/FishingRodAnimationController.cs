/*
 * Sets the fishing parameters on a rod's animator and keeps the rod's float on the water surface.
 * The first time SetFishing runs for a given Handler, it registers state handlers that track
 * whether the animator is really in its fishing or strike states. In each LateUpdate, while
 * fishing is under way without a strike and the float has sunk to the water level, it spawns a
 * floating effect once and pins the float to that effect's FloatSlot child. In every other case it
 * destroys the effect.
 */
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Unity.AnimationUtils;
using DRARITEC.Unity.Extensions;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Animation
{
    public class FishingRodAnimationController : BaseAnimationController
    {
        [SerializeField]
        private Transform _float;
        [SerializeField]
        private float _waterLevel;
        [SerializeField]
        private Transform _fishAttachmentTransform;

        private GameObject _floatingFx;

        /// <summary>
        /// Both flags are written only by the animator state handlers, never directly by
        /// SetFishing.
        /// </summary>
        private bool _isActuallyFishing;
        private bool _isActuallyStriking;
        private AnimatorStateHandler _handlersAddedTo;

        [Dependency]
        public MovableObjectSpawner Spawner { get; private set; }

        public Transform FishAttachmentTransform
        {
            get { return _fishAttachmentTransform; }
        }

        public void SetFishing(bool fishing)
        {
            // These flags follow the animator's actual states rather than the requested parameter,
            // because the states change only after the transition. Handlers are registered once
            // for each Handler.
            if (_handlersAddedTo != Handler)
            {
                _handlersAddedTo = Handler;
                // Becomes true during FishingThrow and stays true through the states that follow,
                // until the Stand state clears it.
                Handler.AddHandlerEveryTick(
                    "Base Layer.FishingThrow",
                    () => _isActuallyFishing = true
                    );
                Handler.AddHandlerEveryTick(
                    "Base Layer.Stand",
                    () => _isActuallyFishing = false
                    );
                Handler.AddHandlerEveryTick(
                    "Base Layer.FishingStrike",
                    () => _isActuallyStriking = true
                    );
                // Striking is cleared when the strike state is left, not when another state is
                // entered.
                Handler.AddLeaveHandler(
                    "Base Layer.FishingStrike",
                    () => _isActuallyStriking = false
                    );
            }
            Handler["Fishing"] = fishing;
        }

        public void SetFishReady(bool fishReady)
        {
            Handler["FishReady"] = fishReady;
        }

        public void LateUpdate()
        {
            // Pinning the float in LateUpdate overrides the position the animator gave it earlier
            // in the same frame.
            if (_isActuallyFishing && !_isActuallyStriking) {
                if (_float.position.y <= _waterLevel) {
                    if (_floatingFx == null) {
                        _floatingFx = Instantiate(Spawner.ForestFloatingEffectPrefab);
                        _floatingFx.transform.position = _float.position.SetY(_waterLevel);
                    }
                    // While the effect exists, the float follows the effect's FloatSlot child
                    // every frame.
                    _float.position = _floatingFx.transform.Find("FloatSlot").position;
                    return;
                }
            }
            // Any other case, including the float rising above the water level, removes the effect
            // so that the next time the float sinks a new effect is spawned.
            if (_floatingFx != null) {
                Destroy(_floatingFx);
                _floatingFx = null;
            }
        }
    }
}
