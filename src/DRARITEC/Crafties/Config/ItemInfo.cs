using System.Collections.Generic;

namespace DRARITEC.Crafties.Config
{
	/// <summary>
	/// The rules of one item, as the items table gives them.
	/// </summary>
	public class ItemInfo
	{
		public ItemType Type;
		public FloatMethod FloatMethod;
		public HandState HandState;
		public RotateState RotateState;

		/// <summary>Names of the surfaces the item may not be put on.</summary>
		public List<string> CantBePlacedAt = new List<string>();

		/// <summary>How many extra copies of the item may exist at once.</summary>
		public int GenerateMax;

		/// <summary>How many of the items in Creations, together, may exist at once.</summary>
		public int CreationLimit;

		/// <summary>The items this one gives, with how many of each.</summary>
		public Dictionary<string, int> Creations = new Dictionary<string, int>();

		/// <summary>What the item turns into with another item, by the other's name.</summary>
		public Dictionary<string, InteractionResult> Interactions = new Dictionary<string, InteractionResult>();

		/// <summary>The state changes the item makes with another item, by the other's name.</summary>
		public Dictionary<string, List<StateChange>> StateChanges = new Dictionary<string, List<StateChange>>();
	}
}
