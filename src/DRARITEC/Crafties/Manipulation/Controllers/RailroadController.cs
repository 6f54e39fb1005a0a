/*
 * Runs a toy railway. The open/close switch starts or stops the train and its two wagons by
 * setting each slot's spline walker speed to 1 or 0, toggling their align controllers and playing
 * or stopping their animations. None of this happens unless a train sits in the train slot. When
 * the first wagon is removed, a wagon in the second slot is moved forward into the first.
 */
using Assets.Scripts.Manipulation.Drop;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Switch;
using UnityDI;
using UnityEngine;
using System.Collections.Generic;



namespace DRARITEC.Crafties.Manipulation.Controllers
{
    class RailroadController : InteractiveObjectController
    {
        
        [SerializeField]
        private AnimationOpenCloseSwitch _openClose;

        [SerializeField]
        private TrainSlotDropDetector _trainSlot;

        [SerializeField]
        private TrainSlotDropDetector _firstWagonSlot;

        [SerializeField]
        private TrainSlotDropDetector _secondWagonSlot;

        [Dependency]
        public AnimatedZoomHelper ZoomHelper { private get; set; }

        public bool RoadRun { get { return _roadRun; } }

        /// <summary>
        /// Filled in Awake in the order train, first wagon, second wagon, which is the order
        /// SetRoad and SetAnim walk.
        /// </summary>
        private List<TrainSlotDropDetector> _slots = new List<TrainSlotDropDetector>();

        private bool _roadRun;

        public override void Awake()
        {
            base.Awake();

            _openClose.SwitchCallback += this.Switch;

            _slots.Add(_trainSlot);
            _slots.Add(_firstWagonSlot);
            _slots.Add(_secondWagonSlot);

            _firstWagonSlot.TrainSlotRejectCallback += OnFirstWagonSlotRejected;
            
        }

        public override void Start()
        {
            base.Start();
            SetRoad(_openClose.Closed);

            // Taken from the same Closed value as SetRoad, so RoadRun reads true while the road is
            // set running.
            _roadRun = _openClose.Closed;
        }


        private void OnFirstWagonSlotRejected()
        {
            // Keeps the wagons packed. The second wagon is released from its slot, accepted into
            // the first by code, and snapped to the position Accept returns.
            if (_secondWagonSlot.AttachedMovableObject != null)
            {
                Vector3 pos;
                MovableObject movableObject = _secondWagonSlot.AttachedMovableObject;

                _secondWagonSlot.FakeReject();
                _firstWagonSlot.Accept(movableObject, out pos, new AcceptInfo { AcceptType = AcceptType.CodeAccept });
                movableObject.transform.position = pos;
            }
        }

        public void Switch(bool closed)
        {
            _roadRun = _openClose.Closed;
            SetRoad(closed); 
        }

        public void SetRoad(bool closed)
        {
  
           MovableObject movableObjectInSlot = _trainSlot.AttachedMovableObject;

            // Without a train, speeds, alignment and animations are left as they are, even for
            // attached wagons.
            if (movableObjectInSlot == null) return;
                
            foreach (var s in _slots)
            {
                var splineWalker = s.SplineWalker;
                    
                // Speed 1 moves the object along the spline and 0 halts it.
                splineWalker.Speed = closed ? 1 : 0;
                ApplyAlign(s, closed);
            }
            SetAnim(closed);
        }

        public void SetAnim(bool enabling)
        {
            foreach (var s in _slots)
            {
                var animation = s.GetSlotObjectAnimationController();

                // Skips empty slots and objects without an animation controller.
                if (animation == null) continue;

                if (enabling)
                {
                    animation.Play();
                }
                else
                {
                    animation.Stop();
                }
            }

        }


        /// <summary>
        /// This overload acts on a single movable instead of the slots.
        /// </summary>
        public void SetAnim(MovableObject mo, bool enabling)
        {
            var animation = mo.GetComponent<SingleActionAnimationController>();

            if (animation == null) return;

            if (enabling)
            {
                animation.Play();
            }
            else
            {
                animation.Stop();
            }
        }

        public static void ApplyAlign(TrainSlotDropDetector slot, bool setAlign)
        {
            var align = slot.GetAlignController();
            // A slot without an align controller is left untouched.
            if (align != null) align.ApplyAlign = setAlign;
        }

    }
}
