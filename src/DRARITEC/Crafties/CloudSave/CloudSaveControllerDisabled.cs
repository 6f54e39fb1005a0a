using UnityEngine;

namespace DRARITEC.Crafties.CloudSave
{
	/// <summary>
	/// Cloud save is switched off: nothing is uploaded or loaded, and the local save stays as it is.
	/// </summary>
	public class CloudSaveControllerDisabled : ICloudSaveController
	{
		public CloudSavePrefs LoadedData
		{
			get { return null; }
		}

		public void Init()
		{
			Debug.Log("Cloud save disabled");
		}

		public void OverrideLocalSaveFromCloud()
		{
		}

		public void UploadLocalSaveToCloud(byte[] data)
		{
		}

		public void LoadSave()
		{
		}
	}
}
