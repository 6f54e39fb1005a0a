/*
 * A two-valued status: Failure is zero and Success is one.
 */
#region

using UnityEngine;

#endregion

namespace ParadoxNotion
{
	public enum CompactStatus
	{
		Failure,
		Success
	}
}
