#region

using ParadoxNotion.Design;

#endregion

namespace NodeCanvas.Framework
{

	///Interface for Graphs, Actions etc that are updatable
	public interface IUpdatable
	{
		/// <summary>
		/// Update takes no parameters, so any time step must be obtained elsewhere.
		/// </summary>
		void Update();
	}
}
