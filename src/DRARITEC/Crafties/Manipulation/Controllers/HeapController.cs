/*
 * OnSlotAccept looks through the dropped item's state changes with this heap's name and applies
 * the first whose From equals the current HeapState, playing that change's sound. Slot drops,
 * rejections and loading State all go through the HeapState setter. The setter raises the static
 * OnHeapStateChangedCallback only when the value actually changes. State saves the heap state as a
 * long under "HeapState".
 */
using System;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.State;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    /// <summary>
    /// A garden heap. An item dropped in its slot changes its HeapState by the item's rules with
    /// the heap (From and To are HeapState names): a seed planted stays in it, a tool goes back.
    /// </summary>
    public class HeapController : InteractiveObjectController, ISlotAcceptor, IStateSerializable
    {
        public delegate void HeapStateChangedDelegate(HeapController sender, HeapState previousState, HeapState newState);

        /// <summary>
        /// The event is static, so one subscription hears every heap; the sender tells them apart.
        /// </summary>
        public static event HeapStateChangedDelegate OnHeapStateChangedCallback;

        [SerializeField]
        private HeapState _heapState;

        public HeapState HeapState
        {
            get { return _heapState; }
            private set
            {
                var previous = _heapState;
                _heapState = value;
                if (previous != value && OnHeapStateChangedCallback != null)
                {
                    OnHeapStateChangedCallback(this, previous, value);
                }
            }
        }

        public SlotAcceptResult OnSlotAccept(MovableObject otherObject, SlotDropDetector slot)
        {
            foreach (var stateChange in otherObject.GetStateChangesWith(name))
            {
                // From is compared with the enum name as text, so the table must spell HeapState
                // members exactly; Enum.Parse throws for a To that is not a member.
                if (stateChange.From == HeapState.ToString())
                {
                    HeapState = (HeapState) Enum.Parse(typeof(HeapState), stateChange.To);
                    stateChange.Sound.Play(transform);
                    // Only a change into Planted keeps the item in the slot; any other change
                    // reports FakeAccept, so the item is given back.
                    return HeapState == HeapState.Planted ? SlotAcceptResult.Accept : SlotAcceptResult.FakeAccept;
                }
            }
            return SlotAcceptResult.DontAccept;
        }

        public void OnSlotRejected(MovableObject otherObject, SlotDropDetector slot)
        {
            // A rejected drop sets the heap to Digged, whatever state it was in.
            HeapState = HeapState.Digged;
        }

        public void OnForceAccept(MovableObject otherObject, SlotDropDetector slot)
        {
        }

        public UniqueId UniqueId { get; set; }

        public ObjectState State
        {
            get { return new ObjectState {{"HeapState", (long) _heapState}}; }
            // Loading goes through the setter, so restoring a saved state that differs raises the
            // change event.
            set { HeapState = (HeapState) (long) value["HeapState"]; }
        }
    }
}
