/*
 * Tracks what sits in a dish's slot and mirrors that into the parent movable's flags. The slot
 * accept, reject and force-accept callbacks set SlotState, whose setter calls OnSlotStateChanged,
 * which in turn decides whether the Food flag is added to the flags captured in Awake. OnEat
 * empties the slot contents and moves SlotState to Free or NonEatable. Subclasses override Cook,
 * IsEatable and OnSlotStateChanged to add cooking and liquid rules.
 */
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Interfaces;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using UnityEngine;



namespace DRARITEC.Crafties.Manipulation.Controllers
{
   

    //для миски и тарелки
    public class DishController : InteractiveObjectController, ISlotAcceptor, IEatable {

        [SerializeField]
        protected SlotDropDetector _slot;

        /// <summary>
        /// Changed only through the SlotState property, so every change reaches the flag update.
        /// </summary>
        private SlotState _slotState;
        
        protected MovableObject _movableComponent;

        /// <summary>
        /// Flags the parent movable had at Awake. The Food flag is always added to or removed from
        /// this base, so any other flags it held are kept.
        /// </summary>
        private Config.ItemType _movableDefaultFlags;


        public SlotState SlotState {
            get { return _slotState; }
            set {
                // An unchanged value skips the callback, so assigning the same state twice does
                // not rerun the subclass hooks.
                if (_slotState != value) {
                    _slotState = value;
                    OnSlotStateChanged();
                }
            }
        }


        public override void Awake() {
            base.Awake();

           _movableComponent = GetComponentInParent<MovableObject>();
           // Must be captured before any slot callback, since UpdateEatableFlag rebuilds the flags
           // from this value.
           _movableDefaultFlags = _movableComponent.ItemCurrentFlags;
        }

        /// <summary>
        /// The base dish does no cooking, so whatever is dropped stays in the slot.
        /// </summary>
        protected virtual SlotAcceptResult Cook()
        {
            return SlotAcceptResult.Accept;
        }

        protected virtual bool IsEatable()
        {
            return SlotState == SlotState.Eatable;
        }

        protected virtual void OnSlotStateChanged()
        {
            UpdateEatableFlag();
        }

        protected void UpdateEatableFlag()
        {
            if (IsEatable())
            {
                _movableComponent.ItemCurrentFlags = _movableDefaultFlags | Config.ItemType.Food;
            }
            else
            {
                _movableComponent.ItemCurrentFlags = _movableDefaultFlags;
            }
        }

        


        public virtual void OnEat()
        {
            var movableObject = _slot.AttachedMovableObject;
            if (movableObject != null)
            {
                // A liquid part means the attached object is a container. Only its contents are
                // cleared and the object stays, leaving the slot NonEatable. Otherwise the object
                // is destroyed and the slot becomes Free.
                var liquidPart = movableObject.GetComponentInChildren<LiquidContainer>();
                if (liquidPart != null)
                {
                    liquidPart.ClearState();
                }
                else
                {
                    _slot.DestroyAttachedObject(null, null);
                }
                
                if (liquidPart == null)
                {
                    SlotState = SlotState.Free;
                }
                else
                {
                    SlotState = SlotState.NonEatable;
                }
            }
        }

        /// <summary>
        /// An object carrying the Food flag makes the dish eatable. Anything else occupies the slot
        /// without being food.
        /// </summary>
        private void TryAccept(MovableObject otherObject)
        {
            bool isFood = Config.ItemTypeHelper.HasFlag(otherObject.ItemCurrentFlags, Config.ItemType.Food);
            SlotState = isFood ? SlotState.Eatable : SlotState.NonEatable;
        }
        
        public virtual SlotAcceptResult OnSlotAccept(MovableObject otherObject, SlotDropDetector slot)
        {
            TryAccept(otherObject);

            // TryAccept runs first, so a subclass Cook sees the new SlotState and may reset it.
            return Cook();
        }

        public virtual void OnSlotRejected(MovableObject otherObject, SlotDropDetector slot) {
            SlotState = SlotState.Free;
        }

        

        /// <summary>
        /// Unlike OnSlotAccept, this sets the slot state without running Cook.
        /// </summary>
        public virtual void OnForceAccept(MovableObject otherObject, SlotDropDetector slot)
        {
            TryAccept(otherObject);
        }
    }

}
