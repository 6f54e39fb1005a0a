using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRARITEC.Generic.Config;
using DRARITEC.Unity;

namespace DRARITEC.Crafties.Config
{
	/// <summary>
	/// The item rules, read from three tab-separated tables in Resources/Config: the items, their
	/// interactions and their state changes. An item with no row has no rules.
	/// </summary>
	public class ItemsConfig : IItemsConfig
	{
		private readonly Dictionary<string, ItemInfo> _items;

		public ItemsConfig()
		{
			var itemsTable = new ItemsTable();
			Load(itemsTable, "Config/Items");
			_items = itemsTable.Items;
			Load(new InteractionsTable(_items), "Config/Interactions");
			Load(new StateChangesTable(_items), "Config/StateChanges");
		}

		public ItemInfo GetItemInfo(string itemId)
		{
			ItemInfo info;
			return _items.TryGetValue(itemId, out info) ? info : new ItemInfo();
		}

		public bool IsItemUsingAsSubject(string itemId)
		{
			return _items.Values.Any(info => info.Interactions.ContainsKey(itemId));
		}

		private static void Load(ConfigTable table, string path)
		{
			string text;
			using (TextReader reader = new ResourceReader().OpenFile(path))
			{
				text = reader.ReadToEnd();
			}

			var rows = text.Split('\n')
				.Select(line => line.TrimEnd('\r'))
				.Where(line => line.Length > 0)
				.Select(line => line.Split('\t'))
				.ToArray();

			table.LoadData(rows, new[] { path });
			table.Validate();
			table.Process();
			table.DropData();
		}
	}
}
