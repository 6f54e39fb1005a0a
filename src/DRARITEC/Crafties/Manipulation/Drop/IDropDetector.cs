/*
 * Accepts a dropped MovableObject, returning a SlotAcceptResult and the resulting position through
 * out, or rejects it.
 */
#region

using DRARITEC.Crafties.Manipulation.Controllers;
using UnityEngine;

#endregion

namespace DRARITEC.Crafties.Manipulation.Drop
{
	public interface IDropDetector
	{
		void Reject();
		SlotAcceptResult Accept(MovableObject otherObject, out Vector3 resultPos, AcceptInfo info);
	}
}
