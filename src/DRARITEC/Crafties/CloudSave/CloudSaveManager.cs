using UnityDI.SceneObjectBinding;

namespace DRARITEC.Crafties.CloudSave
{
	/// <summary>
	/// The cloud save's object in the boot scene. Cloud save is switched off, so it does nothing.
	/// </summary>
	public class CloudSaveManager : SceneObject
	{
	}
}
