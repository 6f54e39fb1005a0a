/*
 * Initialized with a list of scene names, then saves, loads or resets state, given the current
 * scene name.
 */
#region

using System.Collections.Generic;

#endregion

namespace DRARITEC.Crafties.State
{
	public interface IStateSerializer
	{
		void Init(List<string> allScenes);

		void Save(string currentScene);

		void Load(string currentScene);
		
		void Reset();
	}
}
