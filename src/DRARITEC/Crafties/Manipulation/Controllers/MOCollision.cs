/*
 * Toggles a movable object's collision and stand children from its drag state and attachment: the
 * stand shows only while detached and not on the main camera, and the collision hides only while
 * on the drag camera.
 */
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	public partial class MOCollision
	{
		private readonly GameObject _collision;
		private readonly GameObject _stand;

		private MODragState _dragState;
		private bool _isAttached;

		public MOCollision(GameObject collision, GameObject stand)
		{
			_collision = collision;
			_stand = stand;
		}

		public MODragState DragState
		{
			private get { return _dragState; }
			set
			{
				_dragState = value;

				if (!_isAttached)
					Stand.SetActive(_dragState != MODragState.MainCamera);
				Collision.SetActive(_dragState != MODragState.DragCamera);
			}
		}

		public bool IsAttached
		{
			set
			{
				_isAttached = value;
				Stand.SetActive(!_isAttached);
			}
		}

		public GameObject Stand
		{
			get { return _stand; }
		}

		public GameObject Collision
		{
			get { return _collision; }
		}
	}
}
