/*
 * Bit tests on ItemType: HasFlag needs every bit of flag set, HasAnyFlag needs just one.
 */
namespace DRARITEC.Crafties.Config
{
	public static class ItemTypeHelper
	{
		public static bool HasFlag(ItemType type, ItemType flag)
		{
			return (type & flag) == flag;
		}

		public static bool HasAnyFlag(ItemType type, ItemType flags)
		{
			return (type & flags) != 0;
		}
	}
}
