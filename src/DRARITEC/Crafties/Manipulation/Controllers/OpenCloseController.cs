/*
 * Opens and closes a lid or door with an animation and gates the drop slots behind it: closed
 * slots stop accepting and their attached objects lose interactivity, and open ones get both back.
 * Taps toggle it while activated, other controllers call Open and Close, and OnOpen or OnClose
 * fire after each change. Saved state restores the open flag without animating.
 */
using System.Linq;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Switch;
using DRARITEC.Crafties.Manipulation.Tap;
using DRARITEC.Crafties.State;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    public class OpenCloseController : InteractiveObjectController, ITapDetector, IStateSerializable
    {
        [SerializeField]
        private bool _isActivated = true;
        [SerializeField] 
        private bool _isOpened;

        private AnimationOpenCloseSwitch _animation;
        /// <summary>
        /// Starts empty rather than null, so AddSlots works even if called before this Awake.
        /// </summary>
        private SlotDropDetector[] _slots = new SlotDropDetector[0];

        public bool IsOpened
        {
            get { return _isOpened; }
            private set { _isOpened = value; }
        }

        public bool IsActivated
        {
            get { return _isActivated; }
            set { _isActivated = value; }
        }



        public override void Awake()
        {
            base.Awake();

            _animation = GetComponent<AnimationOpenCloseSwitch>();
            // Concat keeps slots added earlier; slots that belong to a MovableObject are left out
            // and stay ungated.
            _slots = _slots.Concat(GetComponentsInChildren<SlotDropDetector>()
                .Where(slot =>slot.GetComponentInParent<MovableObject>() == null)).ToArray();
        }

        public override void Start()
        {
            base.Start();

            // Only a closed start disables slots; an open start leaves them as they are.
            if(!IsOpened)
                DisableSlots();
        }

        public void AddSlots(SlotDropDetector[] newSlots)
        {
            _slots = _slots.Concat(newSlots).ToArray();
        }

        public void Close()
        {
            // No-op when already closed, so the animation does not replay and events fire only on
            // real changes.
            if(!IsOpened) return;

            _animation.Close();
            InnerClose();
        }

        public void Open()
        {
            if(IsOpened) return;
            
            _animation.Open();
            InnerOpen();
        }

        public void OnTap()
        {
            // A deactivated controller ignores taps but can still be driven by Open and Close.
            if(!IsActivated) return;

            if (IsOpened)
                Close();
            else
                Open();
        }

        private void DisableSlots()
        {
            foreach (var slot in _slots)
            {
                slot.AcceptEnabled = false;
                if (slot.AttachedMovableObject != null)
                {
                    slot.AttachedMovableObject.DisableInteractiveObjects();
                }
            }
        }

        private void EnableSlots()
        {
            foreach (var slot in _slots)
            {
                slot.AcceptEnabled = true;
                if (slot.AttachedMovableObject != null)
                {
                    slot.AttachedMovableObject.EnableInteractiveObjects();
                }
            }
        }

        public delegate void OpenCloseControllerDelegate(OpenCloseController controller);

        public event OpenCloseControllerDelegate OnOpen;
        public event OpenCloseControllerDelegate OnClose;

        private void InnerOpen()
        {
            IsOpened = true;
            EnableSlots();

            if (OnOpen != null)
                OnOpen(this);
        }

        private void InnerClose()
        {
            IsOpened = false;
            DisableSlots();

            if (OnClose != null)
                OnClose(this);
        }

        public UniqueId UniqueId { get; set; }

        public ObjectState State
        {
            get
            {
                // A deactivated controller reports no state; loading any state switches it to
                // activated.
                if (!IsActivated)
                    return null;

                return new ObjectState { { "isOpened", IsOpened } };
            }
            set
            {
                IsActivated = true;
                var isOpened = (bool) value["isOpened"];

                if (isOpened)
                {
                    // Skips the guards in Open and Close, so slots and events update even when
                    // already in that state, and the animation jumps to its end.
                    InnerOpen();
                    _animation.FastOpen();
                }
                else
                {
                    InnerClose();
                    _animation.FastClose();
                }
            }
        }
    }
}
