/*
 * Declares initialization, loading, cloud-to-local override and byte-array upload of save data,
 * and exposes the loaded prefs.
 */
namespace DRARITEC.Crafties.CloudSave
{
	public interface ICloudSaveController
	{
		void Init();
		void OverrideLocalSaveFromCloud();
		void UploadLocalSaveToCloud(byte[] data);
		CloudSavePrefs LoadedData { get; }
		void LoadSave();
	}
}
