using System.Linq;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Surface
{
	/// <summary>
	/// Casts under the finger onto the ground and the water. An item that floats stays on the water;
	/// any other sinks through it to the ground below.
	/// </summary>
	public class SurfaceFinder : ISurfaceFinder
	{
		[Dependency]
		public Camera Camera { private get; set; }

		public bool FindSurfaceToDrop(MovableObject movableObject, Vector2 screenPos, out SurfaceInfo surfaceInfo)
		{
			surfaceInfo = new SurfaceInfo();

			var ray = Camera.ScreenPointToRay(screenPos);
			var hits = Physics.RaycastAll(ray, Mathf.Infinity, Layers.GroundMask() | Layers.Water.Mask).OrderBy(hit => hit.distance);
			foreach (var hit in hits)
			{
				var layer = hit.collider.gameObject.layer;
				if (layer == Layers.Water.LayerIndex)
				{
					if (surfaceInfo.InWater)
					{
						continue;
					}

					surfaceInfo.InWater = true;
					surfaceInfo.WaterHitPoint = hit.point;
					if (!movableObject.FloatMethod.IsFloatInWater())
					{
						continue;
					}
				}

				if (!movableObject.CanBePlacedAt(hit.collider.name, layer))
				{
					return false;
				}

				surfaceInfo.LandingPos = hit.point;
				return true;
			}

			return false;
		}
	}
}
