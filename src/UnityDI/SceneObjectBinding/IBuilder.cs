/*
 * Builds up a scene object passed in as a plain object.
 */
#region

#endregion

namespace UnityDI.SceneObjectBinding
{
	public interface IBuilder
	{
		void BuildUp(object sceneObject);
	}
}
