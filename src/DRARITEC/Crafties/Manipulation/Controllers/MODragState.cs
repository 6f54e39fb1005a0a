/*
 * Declares a serializable enum of four states with no explicit values.
 */
using System;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	[Serializable]
	public enum MODragState
	{
		/// <summary>
		/// Numbering runs implicitly from DragCamera = 0 to StartMainCamera = 3, so reordering
		/// members changes their numeric values.
		/// </summary>
		DragCamera,
		MainCamera,
		InHere,
		StartMainCamera
	}
}
