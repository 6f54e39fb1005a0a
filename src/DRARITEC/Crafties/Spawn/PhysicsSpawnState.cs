/*
 * Three physics modes at spawn: Enabled as zero, then Disabled and DisableOnFinish.
 */
namespace DRARITEC.Crafties.Spawn
{
	public enum PhysicsSpawnState
	{
		Enabled,
		Disabled,
		DisableOnFinish
	}
}
