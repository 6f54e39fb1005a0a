using System;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Interfaces;
using DRARITEC.Crafties.Manipulation.StatesContainers;

namespace DRARITEC.Crafties.Manipulation.Drop
{
    /// <summary>
    /// A slot that consumes what it holds: the item turns by the item rules of the slot's owner,
    /// or is eaten, or is destroyed. An owner that is an IConsumeDecision has the item consumed
    /// as soon as it is accepted, if it agrees; other owners call Consume themselves.
    /// </summary>
    public class ConsumeSlotDropDetector : SlotDropDetector
    {
        /// <summary>
        /// Set by the owner while ConsumeAccept is raised to keep the item from being consumed.
        /// </summary>
        public bool controlConsume;

        public event Action<MovableObject> OnConsumed;
        public event Action<MovableObject> ConsumeAccept;

        protected override void OnAttached(MovableObject otherObject)
        {
            controlConsume = false;
            if (ConsumeAccept != null) ConsumeAccept(otherObject);

            if (ConsumesOnAttach)
            {
                Consume();
            }
        }

        protected virtual bool ConsumesOnAttach
        {
            get { return GetComponentInParent<IConsumeDecision>() != null; }
        }

        public void Consume()
        {
            var movableObject = AttachedMovableObject;
            if (movableObject == null || controlConsume)
            {
                return;
            }

            var decision = GetComponentInParent<IConsumeDecision>();
            if (decision != null && !decision.NeedToConsume(this, movableObject))
            {
                return;
            }

            if (OnConsumed != null) OnConsumed(movableObject);

            var owner = GetComponentInParent<InteractiveObjectController>().name;
            var interaction = movableObject.GetInteractionWith(owner);
            if (interaction != InteractionResult.NoInteraction)
            {
                ChangeAttachedObject(null, interaction.Result);
                return;
            }

            var container = movableObject.GetComponentInChildren<StatesContainer>();
            foreach (var stateChange in movableObject.GetStateChangesWith(owner))
            {
                if (container != null && container.CheckCondition(stateChange.From))
                {
                    container.ChangeState(stateChange.To);
                    return;
                }
            }

            var eatable = movableObject.GetComponentInChildren<IEatable>();
            if (eatable != null)
            {
                eatable.OnEat();
                Reject();
            }
            else
            {
                DestroyAttachedObject();
            }
        }
    }
}
