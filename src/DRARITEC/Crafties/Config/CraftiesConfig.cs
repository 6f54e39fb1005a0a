using UnityEngine;

namespace DRARITEC.Crafties.Config
{
	/// <summary>
	/// The game's settings on the "GameMain" object.
	/// </summary>
	public class CraftiesConfig : MonoBehaviour
	{
		/// <summary>
		/// The distance from the camera at which a dragged item follows the finger.
		/// </summary>
		[SerializeField]
		private float _dragDistance = 10f;

		public float DragDistance
		{
			get { return _dragDistance; }
		}

		/// <summary>
		/// The free build keeps its locations and characters behind in-app purchases.
		/// </summary>
		public static bool FreeVersion
		{
			get { return true; }
		}
	}
}
