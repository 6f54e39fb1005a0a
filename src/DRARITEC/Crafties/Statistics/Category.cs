/*
 * Six categories, UI through InApp, that IStatSender.SendEvent attaches to each event.
 */
namespace DRARITEC.Crafties.Statistics
{
	public enum Category
	{
		UI,
		Hints,
		Items,
		Editor,
		Characters,
		InApp
	}
}
