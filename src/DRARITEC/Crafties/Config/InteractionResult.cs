namespace DRARITEC.Crafties.Config
{
	public class InteractionResult
	{
		public static readonly InteractionResult NoInteraction = new InteractionResult();

		public InteractionType Interaction;

		/// <summary>The name of the item the interaction gives.</summary>
		public string Result;
	}
}
