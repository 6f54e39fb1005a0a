#region


#endregion

namespace NodeCanvas.Framework
{
	///Use this interface so that Editor.FieldFor knows that a {Task field} editor should be provided
	public interface ITaskAssignable
	{
		/// <summary>
		/// The Task property is settable, so the editor can assign a task.
		/// </summary>
		Task task { get; set; }
	}
}
