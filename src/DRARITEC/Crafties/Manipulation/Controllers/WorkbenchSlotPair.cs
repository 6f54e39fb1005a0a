namespace DRARITEC.Crafties.Manipulation.Controllers
{
	using System;
	using Drop;
	using UnityEngine;

	/// <summary>
	/// Слоты, по противоположным сторонам которых кладется продукт и нож
	/// </summary>
	[Serializable]
	public struct WorkbenchSlotPair
	{
		/// <summary>
		/// The struct is Serializable, so Unity stores both slot references with the owning
		/// component.
		/// </summary>
		public SlotDropDetector ObjectSlot;

		public SlotDropDetector CutterSlot;
	}
}
