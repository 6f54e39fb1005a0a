using DRARITEC.Unity.Extensions;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	public partial class MOCollision
	{
		public GameObject GameObject
		{
			get { return _collision; }
		}

		/// <summary>
		/// A copy of the collision beside it, with the given name, on the given layer.
		/// </summary>
		public GameObject CopyCollision(int layer, string name)
		{
			var copy = Object.Instantiate(_collision, _collision.transform.parent);
			copy.name = name;
			copy.SetLayerRecursively(layer);
			return copy;
		}

		/// <summary>
		/// The bounds of the collision's colliders, active or not (they are off while dragged).
		/// </summary>
		public Bounds GetBounds()
		{
			var colliders = _collision.GetComponentsInChildren<Collider>(true);
			if (colliders.Length == 0)
			{
				return new Bounds(_collision.transform.position, Vector3.zero);
			}

			var bounds = colliders[0].bounds;
			foreach (var collider in colliders)
			{
				bounds.Encapsulate(collider.bounds);
			}
			return bounds;
		}
	}
}
