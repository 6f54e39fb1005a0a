using System;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	[Serializable]
	public enum MODragState
	{
		MainCamera,
		InHere,
		StartMainCamera,
		DragCamera
	}
}
