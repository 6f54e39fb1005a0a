/*
 * Preload returns an IEnumerator that is stepped through rather than run at once.
 */
namespace DRARITEC.Unity.ObjectPool
{
	using System.Collections;

	public interface IAsyncPoolPreloader
	{
		IEnumerator Preload();
	}
}
