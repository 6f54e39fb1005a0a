/*
 * Looks up item info and subject usage by a string item id.
 */
#region


#endregion

namespace DRARITEC.Crafties.Config
{
	public interface IItemsConfig
	{
		ItemInfo GetItemInfo(string itemId);
		bool IsItemUsingAsSubject(string itemId);
	}

}
