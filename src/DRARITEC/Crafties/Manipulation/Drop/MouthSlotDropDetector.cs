/*
 * Consumes every item it takes, because ConsumesOnAttach is always true, with or without an
 * IConsumeDecision owner.
 */
using System;
using DRARITEC.Crafties.Manipulation.Controllers;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Drop
{
    /// <summary>
    /// A character's mouth: it eats what it accepts and refuses the rest.
    /// </summary>
    public class MouthSlotDropDetector : ConsumeSlotDropDetector
    {
        public event Action<MovableObject> OnRefuse;

        public override SlotAcceptResult Accept(MovableObject otherObject, out Vector3 resultPos, AcceptInfo info)
        {
            var result = base.Accept(otherObject, out resultPos, info);
            // OnRefuse fires only while the mouth is enabled, so a disabled mouth refuses
            // silently. A busy slot or a wrong item kind also counts as a refusal.
            if (result == SlotAcceptResult.DontAccept && AcceptEnabled && OnRefuse != null)
            {
                OnRefuse(otherObject);
            }
            return result;
        }

        protected override bool ConsumesOnAttach
        {
            get { return true; }
        }
    }
}
