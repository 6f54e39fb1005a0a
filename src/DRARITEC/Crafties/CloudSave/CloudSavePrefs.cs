namespace DRARITEC.Crafties.CloudSave
{
	/// <summary>
	/// The saved preferences loaded from the cloud.
	/// </summary>
	public class CloudSavePrefs
	{
	}
}
