/*
 * Gives read-only access to a MovableObject associated with the implementer.
 */
#region

using DRARITEC.Crafties.Manipulation.Controllers;

#endregion

namespace DRARITEC.Crafties.Manipulation.Routers
{
	public interface IMovableObjectRouter
	{
		MovableObject MovableObject { get; }
	}
}
