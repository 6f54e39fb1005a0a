/*
 * Drop target that changes state instead of placing: when another movable object is dropped on the
 * owning movable object, it looks up the configured state changes for that pair and applies them.
 * CanAccept fills _stateResult and Accept consumes it, so Accept relies on CanAccept having run
 * for the same object first. Accept records the other object and the StatesContainer components of
 * both objects. StateSide then walks the changes in order, choosing which side's containers change
 * and which object gets despawned.
 */
using System.Collections.Generic;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Extensions;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.Spawn;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Drop {
    internal class StateDropDetector : InteractiveDropObject, IDropDetector {

        [Dependency]
        public MovableObjectSpawner MovableObjectSpawner { private get; set; }

        private MovableObject _movableObject;
        private SlotDropDetector _slot;
        private List<StateChange> _stateResult;
        private MovableObject _otherObject;
        private MovableObject _toDespawn;

        private StatesContainer[] _movableContainers;
        private StatesContainer[] _otherContainers;
        private StatesContainer[] _currentContainers;


        public override void Awake() {
            base.Awake();
            _movableObject = GetComponentInParent<MovableObject>();
            _slot = _movableObject.GetComponentInChildren<SlotDropDetector>();
        }


        /// <summary>
        /// Reject has no effect for this detector.
        /// </summary>
        public void Reject() { }

        public override bool CanAccept(MovableObject otherObject) {
            // _stateResult is kept for Accept and is overwritten on every check, even when the
            // check then fails.
            _stateResult = _movableObject.GetStateChangesWith(otherObject.name);
            // An object sitting in a slot only reacts when its current flags include
            // InteractiveInSlot.
            if (_movableObject.IsAttached && !_movableObject.ItemCurrentFlags.HasFlag(ItemType.InteractiveInSlot))
                return false;
            return _stateResult.Count != 0;
        }

        public override SlotAcceptResult Accept(MovableObject otherObject, out Vector3 resultPos, AcceptInfo info) {
            // A base refusal returns here before any field is touched.
            if (base.Accept(otherObject, out resultPos, info) == SlotAcceptResult.DontAccept)
                return SlotAcceptResult.DontAccept;
            _otherObject = otherObject;
            _movableContainers = _movableObject.GetComponentsInChildren<StatesContainer>();
            _otherContainers = otherObject.GetComponentsInChildren<StatesContainer>();
            StateSide();
            // resultPos becomes the other object's current position, overriding what the base
            // produced, and the result is InteractionAccept rather than Accept.
            resultPos = otherObject.transform.position;
            return SlotAcceptResult.InteractionAccept;
        }

        /// <summary>
        /// A container changes only if the target state is possible for it and one of the From
        /// entries matches. Each changed container repeats the sound, the interaction effect at the
        /// other object and, for DestroyObject, the despawn of _toDespawn.
        /// </summary>
        private void ApplyState(IEnumerable<StatesContainer> containers, StateChange stateChange) {
            foreach (var container in containers)
                if (container.IsPossibleState(stateChange.To) && CheckParse(container, stateChange.From)) {
                    container.ChangeState(stateChange.To);
                    stateChange.Sound.Play(_movableObject.transform);
                    MovableObjectSpawner.CreateEffects(MovableObjectSpawner.InteractionEffectPrefab, _otherObject.transform.position);
                    if (stateChange.KeepStatus == StateChangeKeepStatus.DestroyObject)
                        MovableObjectSpawner.Despawn(_toDespawn);
                }
        }

        /// <summary>
        /// From is a comma-separated list, and one matching condition is enough. For example, "A,B"
        /// passes if either A or B holds.
        /// </summary>
        private bool CheckParse(StatesContainer container, string from) {
            var fromParses = from.Split(',');
            foreach (var fromParse in fromParses)
                if (container.CheckCondition(fromParse))
                    return true;
            return false;
        }

        /// <summary>
        /// Moves state only when three things hold: the other object's first container is not empty
        /// or default, its current state is not already on this object's containers, and the
        /// IsEmptyOrDefault check for "Color" holds on this object's containers.
        /// </summary>
        private void MoveState(MovableObject otherObject) {
            var container = otherObject.GetComponentInChildren<StatesContainer>();
            if (!_movableContainers.CheckState(container.CurrentState) && !container.IsEmptyOrDefault &&
                _movableContainers.IsEmptyOrDefault("Color"))
                _movableContainers.MoveState(otherObject);
        }

        /// <summary>
        /// Containers are skipped when there is no slot, nothing is attached, or the From text
        /// lacks the attached object's name. Otherwise the container takes the To state, the
        /// slotted object is destroyed, _toDespawn is despawned and any DishController marks the
        /// slot Free.
        /// </summary>
        private void ChangeStateWithMixContainer(IEnumerable<StatesContainer> containers, StateChange stateChange) {
            foreach (var container in containers) {
                if (_slot == null) continue;
                if (_slot.AttachedMovableObject == null) continue;
                if (!stateChange.From.Contains(_slot.AttachedMovableObject.name)) continue;

                container.ChangeState(stateChange.To);
                _slot.DestroyAttachedObject();
                MovableObjectSpawner.Despawn(_toDespawn);
                var controller = _movableObject.GetComponentInChildren<DishController>();
                if (controller != null) controller.SlotState = SlotState.Free;
            }
        }

        /// <summary>
        /// By default this object's containers change and the other object is the one to despawn.
        /// Each Other or This change switches both fields, and MixInside uses whatever the
        /// preceding change left. For example, OtherObjectStateChange followed by MixInside mixes
        /// into the other object's containers and despawns this object.
        /// </summary>
        private void StateSide() {
            _currentContainers = _movableContainers;
            _toDespawn = _otherObject;
            foreach (var stateChange in _stateResult) {
                if (stateChange.ChangeSide == StateChangeSide.OtherObjectStateChange) {
                    _currentContainers = _otherContainers;
                    _toDespawn = _movableObject;
                    ApplyState(_currentContainers, stateChange);
                }
                if (stateChange.ChangeSide == StateChangeSide.ThisObjectStateChange) {
                    _currentContainers = _movableContainers;
                    _toDespawn = _otherObject;
                    ApplyState(_currentContainers, stateChange);
                }
                if (stateChange.ChangeSide == StateChangeSide.MoveState)
                    MoveState(_otherObject);
                if (stateChange.ChangeSide == StateChangeSide.MixInside)
                    ChangeStateWithMixContainer(_currentContainers, stateChange);
            }
        }
    }
}
