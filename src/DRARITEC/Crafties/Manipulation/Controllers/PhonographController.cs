/*
 * Plays a record placed in its slot. Tapping with a record attached starts the melody object, the
 * turntable animation and a looping DOTween rotation of the slot, and tapping again stops them.
 * Slot accept and reject events, and drag-over and drag-away, move the centre needle down or up.
 * Removing a record while playing stops playback, and the playing flag is saved and restored
 * through State.
 */
using DG.Tweening;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Manipulation.Drag;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Switch;
using DRARITEC.Crafties.Manipulation.Tap;
using DRARITEC.Crafties.State;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers {
    public class PhonographController : InteractiveObjectController, IDragDetector, ITapDetector, IStateSerializable {
        [SerializeField]
        private SlotDropDetector _slot;
        [SerializeField]
        private AnimationOpenCloseSwitch _animNeedlePlay;
        [SerializeField]
        private AnimationOpenCloseSwitch _animNeedleCenter;
        [SerializeField]
        private GameObject _melodySound;
        [SerializeField]
        private Sound _handleSound;
        [SerializeField]
        private Sound _acceptRecord;
        [SerializeField]
        private Sound _ejectRecord;
        [Space(10f)] 
        [SerializeField] 
        private Vector3 _rotatationRecord;
        [SerializeField]
        private float _rotationDuration;
        [SerializeField]
        private float _rotationAnimationStartDelay;
        /// <summary>
        /// Holds the playback state. PlayMusic reads it, so it must be set before PlayMusic is
        /// called.
        /// </summary>
        private bool _isPlay;
        private SingleActionAnimationController _anim;

        public UniqueId UniqueId { get; set; }

        public ObjectState State {
            get {
                // Saved under the key "State". The setter casts this entry straight to bool.
                return new ObjectState
                {
                    {"State", _isPlay}
                };
            }
            set {
                // Only the flag is restored here. The melody, needle and rotation follow it when
                // Start runs.
                _isPlay = (bool) value["State"];
            }
        }

        [Dependency]
        public MusicController MusicController { private get; set; }

        public override void Awake() {
            base.Awake();
            _slot.OnSlotRejectedCallback += OnSlotRejectedEventHandler;
            _slot.OnSlotAcceptCallback += OnSlotAcceptEventHandler;
            
            _anim = GetComponentInParent<SingleActionAnimationController>();
        }

        public override void Start() {
            // Syncs the melody object with the restored flag and lifts the play needle before
            // checking whether playback must resume.
            PlayMusic();
            _animNeedlePlay.Open();
            
            // Playback resumes only when a record is present as well as the saved flag being set.
            if (_slot.AttachedMovableObject != null && _isPlay)
            {
                PlayMusic();
                _anim.Play();
                _animNeedlePlay.Close();
                PlayRecordAnimation();
            }
        }

        private void OnSlotAcceptEventHandler(SlotDropDetector slotDropDetector, MovableObject movableObject) {
            _acceptRecord.Play();
            
            GoingDownNeedles();
        }
        
        private void OnSlotRejectedEventHandler(SlotDropDetector slotDropDetector, MovableObject movableObject) {

            _ejectRecord.Play();
            
            GoingUpNeedles();
            
            // Removing the record while playing also stops the melody and the rotation.
            if (_isPlay) {
                PhonographStop();
            }
        }

        public void OnTap() {
            if (_isPlay)
            {
                PhonographStop();
            }
            else if (_slot.AttachedMovableObject && !_isPlay)
            {
                PhonographPlay();
            }
        }

        public void OnDragOver(MovableObject movableObject) {
            // Only objects the slot would accept lift the centre needle, so dragging unrelated
            // items over the phonograph leaves it still.
            if (_slot.CanAccept(movableObject))
            {
                GoingUpNeedles();
            }
        }

        public void OnDragAway(MovableObject movableObject) {
            // Lowers the needle again for the same objects that OnDragOver lifted it for.
            if (_slot.CanAccept(movableObject))
            {
                GoingDownNeedles();
            }
        }


        private void PhonographPlay() {
            // The flag is set first because PlayMusic reads it.
            _isPlay = true;
            PlayMusic();
            _handleSound.Play();
            _anim.Play();
            _animNeedlePlay.Close();
            PlayRecordAnimation();
        }

        private void PhonographStop() {
            _isPlay = false;
            PlayMusic();
            _anim.Stop();
            _animNeedlePlay.Open();
            StopRecordAnimation();
        }

        private void PlayMusic() {
            _melodySound.SetActive(_isPlay);
        }

        private void GoingUpNeedles() {
            _animNeedleCenter.Open();
        }

        private void GoingDownNeedles() {
            _animNeedleCenter.Close();
        }
        private void PlayRecordAnimation() {
            if (_slot.AttachedMovableObject != null)
            {
                // SetRelative adds the rotation to the current one, and a loop count of -1 with
                // Yoyo swings it back and forth indefinitely, starting after the configured delay.
                _slot.transform.DOLocalRotate(_rotatationRecord, _rotationDuration).SetRelative(true)
                    .SetLoops(-1, LoopType.Yoyo).SetDelay(_rotationAnimationStartDelay);
            }
        }

        private void StopRecordAnimation() {
            if (_slot.AttachedMovableObject != null)
            {
                // With false, DOKill stops the tween where it is instead of completing it.
                _slot.transform.DOKill(false);
            }
        }
    }
}
