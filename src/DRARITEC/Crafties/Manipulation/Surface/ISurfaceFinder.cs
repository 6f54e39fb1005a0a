/*
 * Tries to find a drop surface for an object at a screen position, returning success and passing
 * SurfaceInfo back through out.
 */
#region

using DRARITEC.Crafties.Manipulation.Controllers;
using UnityEngine;

#endregion

namespace DRARITEC.Crafties.Manipulation.Surface
{
	public interface ISurfaceFinder
	{
		bool FindSurfaceToDrop(MovableObject movableObject, Vector2 screenPos, out SurfaceInfo surfaceInfo);
	}
}
