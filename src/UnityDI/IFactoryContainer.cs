/*
 * Builds up a given object of any type.
 */
#region


#endregion

namespace UnityDI
{
	public interface IFactoryContainer
	{
		void BuildUp(object obj);
	}
}
