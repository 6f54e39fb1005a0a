/*
 * Four spawn sources: two state-loader cases, then User and Generator.
 */
namespace DRARITEC.Crafties.Spawn
{
	public enum SpawnReason
	{
		StateLoaderCurrentScene,
		StateLoaderOtherScene,
		User,
		Generator
	}
}
