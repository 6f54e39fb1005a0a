/*
 * Three platform values, iOS, Android, and Unknown last, numbered zero to two.
 */
#region

#endregion

namespace DRARITEC.Unity.Platform
{
	public enum OperatingSystem
	{
		iOS,
		Android,
		Unknown
	}
}
