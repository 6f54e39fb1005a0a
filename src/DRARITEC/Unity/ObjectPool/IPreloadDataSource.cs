/*
 * Supplies a sequence of PoolPreloadData entries for pool preloading.
 */
#region

using System.Collections.Generic;

#endregion

namespace DRARITEC.Unity.ObjectPool
{
	public interface IPreloadDataSource
	{
		IEnumerable<PoolPreloadData> PoolPreloadData { get; }
	}
}
