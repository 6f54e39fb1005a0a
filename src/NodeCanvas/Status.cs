/*
 * Five node statuses; Failure is zero, so an unset Status reads as Failure.
 */
#region

using UnityEngine;

#endregion

namespace NodeCanvas
{
	public enum Status
	{
		Failure,
		Success,
		Running,
		Resting,
		Error
	}

}
