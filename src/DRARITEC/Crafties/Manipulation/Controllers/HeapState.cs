/*
 * Five heap states, from Empty at zero through Digged, Planted, Grown and Weed.
 */
#region

using System.Security.Cryptography.X509Certificates;

#endregion

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	public enum HeapState
	{
		Empty,
		Digged,
		Planted,
		Grown,
		Weed
	}
}
