/*
 * Hands out free transforms one at a time or several at once, and gives a SpaceCounter of free
 * space.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace DRARITEC.Crafties.Manipulation.FreeSpace
{
	public interface IFreeSpace
	{
		SpaceCounter GetFreeSpaceCounter();
		Transform GetFreeTransform();
		IEnumerable<Transform> GetFreeTransform(int count);
	}
}
