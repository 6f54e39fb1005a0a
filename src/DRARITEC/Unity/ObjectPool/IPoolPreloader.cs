/*
 * A single Preload call that takes no arguments and returns nothing.
 */
#region

#endregion

namespace DRARITEC.Unity.ObjectPool
{
	public interface IPoolPreloader
	{
		void Preload();
	}
}
