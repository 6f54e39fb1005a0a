#region

#endregion

namespace DRARITEC.Unity.Platform
{
	/// <summary>
	/// SD is zero and therefore the value of an unset field.
	/// </summary>
	public enum ScreenResolution
	{
		SD,  // Для мобильных устройсв с разрешением 480*320 (Список устройств может быть расширен)
		HD,  // Для всех PC и прочих устройств с разрешением выше
		SHD  // Для планшетников с разрешением выше, чем SD
	}
}
