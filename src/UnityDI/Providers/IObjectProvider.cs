/*
 * Generic provider that returns a reference-type T from a Container and can be disposed.
 */
#region


#endregion

namespace UnityDI.Providers
{
	public interface IObjectProvider<T> where T : class
	{
		T GetObject(Container container);

		void Dispose();
	}
}
