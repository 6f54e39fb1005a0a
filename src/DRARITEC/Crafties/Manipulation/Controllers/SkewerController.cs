/*
 * Cooks objects on skewer slots over a burner. When the burner fires, the fire slot is enabled and
 * each skewer slot is asked to consume its object, and as IConsumeDecision this class decides per
 * slot whether consumption happens. A frying sound plays while firing and at least one skewer
 * holds an object other than the one selected by the ObjectManipulator. It is re-evaluated on fire
 * changes, consumption and zoom-in, and every handler subscribed in Awake is removed in OnDestroy.
 */
using System.Linq;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Interfaces;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers {
    public class SkewerController : InteractiveObjectController, IConsumeDecision {

        [SerializeField]
        private BurnerController _burner;

        [SerializeField]
        private ConsumeSlotDropDetector[] _skewerSlots;

        [SerializeField]
        private ConsumeSlotDropDetector _fireSlot;

        /// <summary>
        /// Last value from the burner's fire callback, read by UpdateSoundPlaying and
        /// NeedToConsume.
        /// </summary>
        private bool _isFiring;

        private bool _soundPlaying;

        /// <summary>
        /// Starts or stops the sound only when the value changes, so repeated assignments do not
        /// restart it.
        /// </summary>
        private bool SoundPlaying {
            get { return _soundPlaying; }
            set {
                //if we need to play and it isn't playing
                if (value && !_soundPlaying) {
                    Sound.FryUp.Play(transform);
                } else if (!value && _soundPlaying) {
                    Sound.FryUp.Stop(transform);
                }

                _soundPlaying = value;
            }
        }

        
        [Dependency]
        public AnimatedZoomHelper ZoomHelper { private get; set; }

        [Dependency]
        public ObjectManipulator ObjectManipulator { private get; set; }

        public override void Awake() {
            base.Awake();
            _burner.OnFireCallback += OnFire;
            foreach (var skewerSlot in _skewerSlots) {
                skewerSlot.OnConsumed += OnConsumed;
            }

            ZoomHelper.ZoomInFinishedCallback += OnZoomIn;
        }

        
        /// <summary>
        /// Undoes each subscription made in Awake, so a destroyed skewer is no longer called back.
        /// </summary>
        public void OnDestroy() {
            _burner.OnFireCallback -= OnFire;
            foreach (var skewerSlot in _skewerSlots) {
                skewerSlot.OnConsumed -= OnConsumed;
            }

            ZoomHelper.ZoomInFinishedCallback -= OnZoomIn;
        }

        public void OnFire(bool isFiring) {
            _isFiring = isFiring;

            // The fire slot is active only while the burner fires.
            _fireSlot.gameObject.SetActive(_isFiring);

            if (_isFiring) {
                foreach (var skewerSlot in _skewerSlots) {
                    skewerSlot.Consume();
                }
            }

            UpdateSoundPlaying();
        }

        public void OnZoomIn(MovableObject movable) {
            UpdateSoundPlaying();
        }

        public void OnConsumed(MovableObject mo) {
            UpdateSoundPlaying();
        }

        public void UpdateSoundPlaying() {
            // For example, with the fire on and two skewers, one empty and the other holding the
            // selected object, Any is false and the sound stops.
            SoundPlaying = _isFiring && _skewerSlots
                               .Any(s => s.AttachedMovableObject != null
                                         && s.AttachedMovableObject != ObjectManipulator
                                             .MovableObjectSelected);
        }

        public bool NeedToConsume(ConsumeSlotDropDetector slot, MovableObject otherObject) {
            // Anything in the fire slot is always consumed.
            if (slot == _fireSlot) {
                return true;
            }

            var cooked = slot.AttachedMovableObject.GetComponentInChildren<ICooked>();

            // Already cooked food on a skewer is never consumed. Other food is consumed only while
            // the burner fires.
            if (cooked != null && cooked.IsCooked) {
                return false;
            }
            
            return _isFiring;
        }
    }
}
