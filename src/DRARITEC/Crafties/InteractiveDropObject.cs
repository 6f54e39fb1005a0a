using System;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using UnityEngine;

namespace DRARITEC.Crafties
{
    /// <summary>
    /// An InteractiveObject that items are dropped on. Accept refuses what CanAccept refuses;
    /// the kinds of detector add what accepting does.
    /// </summary>
    public class InteractiveDropObject : InteractiveObject, IDropDetector
    {
        public event Action<InteractiveDropObject, MovableObject> Accepted;

        public virtual bool CanAccept(MovableObject otherObject)
        {
            return true;
        }

        public virtual SlotAcceptResult Accept(MovableObject otherObject, out Vector3 resultPos, AcceptInfo info)
        {
            resultPos = otherObject.transform.position;
            return CanAccept(otherObject) ? SlotAcceptResult.Accept : SlotAcceptResult.DontAccept;
        }

        public virtual void Reject()
        {
        }

        protected void OnAccepted(MovableObject otherObject)
        {
            if (Accepted != null) Accepted(this, otherObject);
        }
    }
}
