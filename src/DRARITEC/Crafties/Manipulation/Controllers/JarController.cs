/*
 * Lets a jar take dropped ingredients into its LiquidContainer and marks the parent movable as
 * food whenever the container holds any state. OnSlotAccept looks up the state changes the dropped
 * object defines for this object's name and applies the first one whose From matches the
 * container. It then consumes the dropped object. The Food flag follows the container through its
 * StateChanged event, subscribed in Awake, and OnEat is passed straight to the container.
 */
using System.Collections.Generic;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers {
    public class JarController : InteractiveObjectController, ISlotAcceptor, Interfaces.IEatable {

        [SerializeField]
        protected LiquidContainer _liquidContainer;

        [SerializeField]
        protected SlotDropDetector _slot;

        [SerializeField]
        protected GameObject _successCookEffectPrefab;
        
        private MovableObject _movableComponent;
        private Config.ItemType _movableDefaultFlags;



        public override void Awake() {
            base.Awake();

            _movableComponent = GetComponentInParent<MovableObject>();
            // Captured before the subscription below, so UpdateEatableFlag always rebuilds from
            // the original flags.
            _movableDefaultFlags = _movableComponent.ItemCurrentFlags;

            _liquidContainer.StateChanged += UpdateEatableFlag;
        }

        private void UpdateEatableFlag() {
            if (_liquidContainer.IsAnyState)
            {
                _movableComponent.ItemCurrentFlags = _movableDefaultFlags | Config.ItemType.Food;
            }
            else
            {
                _movableComponent.ItemCurrentFlags = _movableDefaultFlags;
            }
        }

      
        
        public SlotAcceptResult OnSlotAccept(MovableObject otherObject, SlotDropDetector slot) {
            // State changes are keyed by this GameObject's name, so renaming the object changes
            // which recipes match.
            List<Config.StateChange> stateChanges = otherObject.GetStateChangesWith(name);

            foreach (var stateChange in stateChanges) {
                //if we have some abilities for this object
                if (_liquidContainer.CheckCondition(stateChange.From)) {
                    stateChange.Sound.Play(otherObject.transform);
                    // A Repeat target moves state from the dropped object into the container and
                    // keeps looping, so several matching Repeat entries can each play a sound in
                    // one drop. Any other target ends the loop at once.
                    if (stateChange.To == Config.KeywordState.Repeat) {
                        _liquidContainer.MoveState(otherObject, false);
                    }
                    else {
                        _liquidContainer.ChangeState(stateChange.To);
                        // The dropped object is destroyed with the success effect. FakeAccept then
                        // reports acceptance without keeping anything in the slot.
                        _slot.DestroyAttachedObject(_successCookEffectPrefab, null);
                        return SlotAcceptResult.FakeAccept;
                    }
                    
                }
            }

            // Also returned after Repeat-only matches, so the dropped object is not kept in the
            // slot.
            return SlotAcceptResult.DontAccept;
        }

        public void OnSlotRejected(MovableObject otherObject, SlotDropDetector slot) {}

        public void OnForceAccept(MovableObject otherObject, SlotDropDetector slot)
        {
        }

        public void OnEat() {
            _liquidContainer.OnEat();
        }
    }
}
