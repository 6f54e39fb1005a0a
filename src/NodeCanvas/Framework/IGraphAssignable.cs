#region


#endregion

namespace NodeCanvas.Framework
{
	///Implement this interface in case you want EditorUtils to show a {nested graph editor field} automatically
	public interface IGraphAssignable
	{
		/// <summary>
		/// The property is settable, so an editor field can assign the nested Graph.
		/// </summary>
		Graph nestedGraph { get; set; }
	}
}
