/*
 * Result of a surface search: whether the ray hit water, where it did, and the point the item
 * should land on.
 */
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Surface
{
	public class SurfaceInfo
	{
		public bool InWater;
		public Vector3 WaterHitPoint;
		public Vector3 LandingPos;

		public override string ToString()
		{
			return "{InWater = " + InWater + ", WaterHitPoint = " + WaterHitPoint + ", LandingPos = " + LandingPos + "}";
		}
	}
}
