/*
 * Drives a character's animator flags from its posture, from feeding and from drag and drop. The
 * posture is saved in an ObjectState under "BodyState". Init hooks handlers for entering animator
 * states and the MovableObject drag callbacks; ManualStart then restores a saved posture or
 * records the serialized one. A drag clears the posture and remembers the previous one, and the
 * type of drop decides whether the character stands or goes back to that posture. Each posture
 * change turns the mouth and wash drop slots on or off and raises OnBodyStateChangedCallback.
 */
using DRARITEC.Crafties.Extensions;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.Statistics;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Crafties.Animation
{
    public class HandLessCharAnimationController : BaseAnimationController, IStateSerializable
    {
        /// <summary>
        /// Current posture; it is Unknown during a drag. When nothing is saved, the inspector value
        /// is used as the starting posture.
        /// </summary>
        [SerializeField]
        private CharacterBodyState _bodyState;

        [SerializeField]
        private MouthSlotDropDetector _mouth;

        [SerializeField]
        private AnimationSlotDropDetector _bodyWash;

        [SerializeField]
        private AnimationSlotDropDetector _mouthWash;
        
        /// <summary>
        /// Posture from before the current drag; it is restored when the drag ends in a Consume
        /// drop.
        /// </summary>
        private CharacterBodyState _prevBodyState;
        private ObjectState _state;
      
        public event System.Action<HandLessCharAnimationController, CharacterBodyState> OnBodyStateChangedCallback;

        [UnityDI.Dependency]
        public StatsCollector Stats { private get; set; }

        private void OnBodyStateChanged()
        {
            if (OnBodyStateChangedCallback != null)
            {
                OnBodyStateChangedCallback(this, _bodyState);
            }
        }

        public CharacterBodyState BodyState
        {
            get
            {
                return _bodyState;
            }
        }

        public bool IsDragging
        {
            get
            {
                // Set when a drag starts; cleared when the drag ends or when the Sits or Lying
                // states are entered.
                return Handler["Drag"];
            }
        }

        public UniqueId UniqueId
        {
            get;
            set;
        }
        
        public ObjectState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public override void Awake()
        {
            base.Awake();

            if (_mouth == null)
            {
                Debug.LogError("Mouth is not set in " + name + "!");                
            }
            else
            {
                _mouth.OnConsumed += OnMouthConsumed;
                // Refusals ignore the argument and only trigger the refuse animation.
                _mouth.OnRefuse += _ => Refuse();
            }
            
            if (_mouthWash == null)                
            {                
                Debug.Log("MouthWash is not set in " + name + "!");
            }
            
            if (_bodyWash == null)                
            {                
                Debug.Log("BodyWash is not set in " + name + "!");
            }
        }

        private void OnMouthConsumed(MovableObject mo)
        {
            var containers = mo.GetComponentsInChildren<StatesContainer>();

            // Food counts as not tasty when its containers report Soup_Wash. Soup holding
            // Soup_Fish is passed on under that name instead of the object's name.
            var tasty = !containers.CheckState("Soup_Wash");
            Eat(containers.CheckState("Soup_Fish") ? "Soup_Fish" : mo.name, tasty);
        }

        protected virtual void Eat(string moName, bool tasty)
        {
            Handler["Eat"] = true;            
            // Both eat flags are lowered before one is raised, so a flag left over from an earlier
            // meal cannot fire with the new one.
            ClearEatState();
            
            if (tasty)
            {
                Handler["GoodEat"] = true;
            }
            else
            {
                Handler["BadEat"] = true;
            }
        }

        private void Refuse()
        {
            Handler["Refuse"] = true;            
            ClearEatState();
        }
        
        public void SetEvent(string eventName)
        {
            Handler[eventName] = true;
        }

        public void UnsetEvent(string eventName)
        {
            Handler[eventName] = false;
        }

        public void SetBodyState(CharacterBodyState state)
        {
            Debug.Log("BODY STATE " + name + " from " + _bodyState + " to " + state);

            // Lowers Stand, Sit and Lie so that only the new posture's flag ends up raised.
            ClearBodyStates();
            _bodyState = state;
            
            // Stored boxed as long; SetInitialBodyState unboxes it as long before casting, so the
            // stored type must stay long.
            State["BodyState"] = (long)_bodyState;
           
            // Both lying postures share the Lie flag and LieLeft selects the side. Any other
            // posture raises a parameter named exactly like the enum value, so Sit raises "Sit".
            if (state == CharacterBodyState.LieLeft || state == CharacterBodyState.LieRight)
            {
                Handler["Lie"] = true;
                Handler["LieLeft"] = state == CharacterBodyState.LieLeft;
            }
            else
            {
                Handler[state.ToString()] = true;
            }
            
            UpdateSlots();
            OnBodyStateChanged();
        }        

        protected virtual void UpdateSlots()
        {  
            // While lying or playing the contrabass, the mouth and wash slots take no items.
            var accept = !(_bodyState == CharacterBodyState.LieLeft || 
                           _bodyState == CharacterBodyState.LieRight ||
                           _bodyState == CharacterBodyState.PlayingContrabass);
            
            _mouth.AcceptEnabled = accept;

            if (_mouthWash != null)
            {
                _mouthWash.AcceptEnabled = accept;
            }

            if (_bodyWash != null)
            {
                _bodyWash.AcceptEnabled = accept;
            }
        }

        public bool HasBodyState(CharacterBodyState state)
        {
            // Checks whether the animator declares a parameter with the posture's exact name.
            return Handler.Animator.parameters.Any(p => p.name == state.ToString());
        }
        
        private void OnDragStarted(MovableObject movable)
        {
            // Saved before ClearBodyStates resets the posture to Unknown.
            _prevBodyState = _bodyState;
            ClearBodyStates();
            
            Handler["Drag"] = true;
        }

        private void OnDragFinished(MovableObject movable, DropInfo info)
        {
            Handler["Drag"] = false;      
        
            // Surface and Panel drops always stand the character up. A plain Drop does so only
            // while the posture is still Unknown, which it is after OnDragStarted unless something
            // set one during the drag. Consume restores the posture from before the drag. Other
            // drop types only lower Drag.
            if (info.Type == DropType.Surface || info.Type == DropType.Panel || (info.Type == DropType.Drop && _bodyState == CharacterBodyState.Unknown))
            {                
                SetBodyState(CharacterBodyState.Stand);
            }            
            else if (info.Type == DropType.Consume)
            {
                SetBodyState(_prevBodyState);
            }
        }

        protected virtual void ClearBodyStates()
        {
            _bodyState = CharacterBodyState.Unknown;
            Handler["Stand"] = false;
            Handler["Sit"] = false;
            Handler["Lie"] = false;
        }
        
        private void ClearEatState()
        {
            Handler["GoodEat"] = false;
            Handler["BadEat"] = false;
        }

        private void OnSitDown()
        {
            // Entering Sits lowers Sit and Drag again, so these flags work as one-shot requests.
            Handler["Sit"] = false;
            Handler["Drag"] = false;
        }

        private void OnLieDown()
        {
            Handler["Lie"] = false;
            Handler["Drag"] = false;
        }

        protected override void Init()
        {
            Debug.Log("Initialize character animation controller " + Animator.name);

            base.Init();

            Handler.AddEnterHandler("Base Layer.Sits", OnSitDown);
            Handler.AddEnterHandler("Base Layer.Lying", OnLieDown);

            var movable = GetComponent<MovableObject>();

            if (movable == null)
            {
                Debug.LogError("Movable object component not found!");
                return;
            }
            
            // Removing the handlers before adding them stops them being attached twice if Init
            // runs more than once.
            movable.OnDragStartedCallback -= OnDragStarted;
            movable.OnDragFinishedCallback -= OnDragFinished;
            movable.OnDragStartedCallback += OnDragStarted;
            movable.OnDragFinishedCallback += OnDragFinished;
            
            // A State assigned before Init, such as restored data, is kept; otherwise an empty one
            // is created.
            if (State == null)
            {
                State = new ObjectState();
            }    
        }

        public virtual void ManualStart()
        {
            SetInitialBodyState();
        }

        private void SetInitialBodyState()
        {
            object state;

            // A saved posture goes through SetBodyState. Otherwise the inspector posture flag is
            // raised and saved directly, without updating the slots or raising the event.
            if (State.TryGetValue("BodyState", out state))
            {
                SetBodyState((CharacterBodyState) (long) state);
            }
            else
            {
                Handler[_bodyState.ToString()] = true;
                State["BodyState"] = (long)_bodyState;
            }
        }
    }
}
