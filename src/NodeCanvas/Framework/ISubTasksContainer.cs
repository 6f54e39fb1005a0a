namespace NodeCanvas.Framework
{
	///A collection of Tasks that can be interfaced in EditorUtils
	public interface ISubTasksContainer
	{
		/// <summary>
		/// Returns the contained tasks as an array.
		/// </summary>
		Task[] GetTasks();
	}
}
