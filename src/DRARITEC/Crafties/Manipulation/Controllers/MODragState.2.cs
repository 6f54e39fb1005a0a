#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	/// <summary>
	/// DragCamera is zero and therefore the default drag state.
	/// </summary>
	public enum MODragState
	{
		DragCamera,
		StartMainCamera,
		MainCamera
	}
}
