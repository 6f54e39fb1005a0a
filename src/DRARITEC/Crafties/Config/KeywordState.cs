namespace DRARITEC.Crafties.Config
{
	/// <summary>
	/// State names in the item rules that are not states of their own.
	/// </summary>
	public static class KeywordState
	{
		/// <summary>The target takes the state of the item that is dropped on it.</summary>
		public const string Repeat = "Repeat";
	}
}
