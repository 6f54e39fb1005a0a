/*
 * Callbacks for after injection and for disposal, both parameterless.
 */
#region

#endregion

namespace UnityDI
{
	public interface IDependent
	{
		void OnInjected();
		void OnDispose();
	}
}
