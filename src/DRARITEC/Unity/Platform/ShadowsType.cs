/*
 * Two shadow modes: MultiBlob as the zero default, and Rendered.
 */
namespace DRARITEC.Unity.Platform
{
	public enum ShadowsType
	{
		MultiBlob,
		Rendered
	}
}
