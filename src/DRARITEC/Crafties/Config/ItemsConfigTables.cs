using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Audio;
using DRARITEC.Generic.Config;

namespace DRARITEC.Crafties.Config
{
	/// <summary>
	/// One row per item: Name, Type (flags joined by " | "), FloatMethod, HandState, RotateState,
	/// CantBePlacedAt (names joined by commas), GenerateMax, CreationLimit and Creations ("Name=Count", joined by commas).
	/// </summary>
	internal class ItemsTable : ConfigTable
	{
		public readonly Dictionary<string, ItemInfo> Items = new Dictionary<string, ItemInfo>();

		protected override string[] HeaderToValidate
		{
			get { return new[] { "name", "type", "floatmethod", "handstate", "rotatestate", "cantbeplacedat", "generatemax", "creationlimit", "creations" }; }
		}

		public override void Process()
		{
			for (var row = 0; row < RowsCount; row++)
			{
				Items.Add(GetString(row, CI('A')), new ItemInfo
				{
					Type = CellIsEmpty(row, CI('B')) ? 0 : GetEnum<ItemType>(row, CI('B')),
					FloatMethod = GetEnum<FloatMethod>(row, CI('C')),
					HandState = GetEnum<HandState>(row, CI('D')),
					RotateState = GetEnum<RotateState>(row, CI('E')),
					CantBePlacedAt = List(row, CI('F')).ToList(),
					GenerateMax = GetInt(row, CI('G')),
					CreationLimit = GetInt(row, CI('H')),
					Creations = List(row, CI('I')).Select(c => c.Split('=')).ToDictionary(c => c[0].Trim(), c => int.Parse(c[1]))
				});
			}
		}

		private IEnumerable<string> List(int row, int column)
		{
			return CellIsEmpty(row, column)
				? Enumerable.Empty<string>()
				: GetString(row, column).Split(',').Select(s => s.Trim());
		}
	}

	/// <summary>
	/// One row per interaction: Object, Subject, Interaction and Result. The Object item turns into
	/// Result when the Subject acts on it.
	/// </summary>
	internal class InteractionsTable : ConfigTable
	{
		private readonly Dictionary<string, ItemInfo> _items;

		public InteractionsTable(Dictionary<string, ItemInfo> items)
		{
			_items = items;
		}

		protected override string[] HeaderToValidate
		{
			get { return new[] { "object", "subject", "interaction", "result" }; }
		}

		public override void Process()
		{
			for (var row = 0; row < RowsCount; row++)
			{
				_items[GetString(row, CI('A'))].Interactions.Add(GetString(row, CI('B')), new InteractionResult
				{
					Interaction = GetEnum<InteractionType>(row, CI('C')),
					Result = GetString(row, CI('D'))
				});
			}
		}
	}

	/// <summary>
	/// One row per state change: Object, Subject, From, To, Sound, KeepStatus and ChangeSide. An
	/// Object item can have several changes with the same Subject.
	/// </summary>
	internal class StateChangesTable : ConfigTable
	{
		private readonly Dictionary<string, ItemInfo> _items;

		public StateChangesTable(Dictionary<string, ItemInfo> items)
		{
			_items = items;
		}

		protected override string[] HeaderToValidate
		{
			get { return new[] { "object", "subject", "from", "to", "sound", "keepstatus", "changeside" }; }
		}

		public override void Process()
		{
			for (var row = 0; row < RowsCount; row++)
			{
				var changes = _items[GetString(row, CI('A'))].StateChanges;
				var subject = GetString(row, CI('B'));
				if (!changes.ContainsKey(subject))
				{
					changes.Add(subject, new List<StateChange>());
				}

				changes[subject].Add(new StateChange
				{
					From = GetString(row, CI('C')),
					To = GetString(row, CI('D')),
					Sound = GetEnum<Sound>(row, CI('E')),
					KeepStatus = GetEnum<StateChangeKeepStatus>(row, CI('F')),
					ChangeSide = GetEnum<StateChangeSide>(row, CI('G'))
				});
			}
		}
	}
}
