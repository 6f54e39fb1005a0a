/*
 * Initialized from MultiresolutionData, it tracks the available and current resolutions, applies
 * the current one to GameObjects, and reports a fixed height.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace DRARITEC.Multiresolution
{
	public interface IMultiresolutionManager
	{
		int FixedHeight { get; }
		IEnumerable<string> AvailableResolutions { get; }
		IEnumerable<MultiresolutionData.ResolutionData> AvailableResolutionData { get; }
		string CurrentResolution { get; }
		MultiresolutionData.ResolutionData CurrentResolutionData { get; }

		void Init(MultiresolutionData data);

		void UpdateObject(GameObject go);

		/// <summary>
		/// The force flag defaults to false when it is omitted.
		/// </summary>
		bool SetupCurrentResolution(bool force = false);

		int CurrentManualHeightOverrideIndex { get; }
	}
}
