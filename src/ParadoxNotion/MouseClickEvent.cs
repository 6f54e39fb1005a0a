/*
 * Two click phases: MouseDown as zero, and MouseUp.
 */
namespace ParadoxNotion
{
	public enum MouseClickEvent
	{
		MouseDown,
		MouseUp
	}
}
