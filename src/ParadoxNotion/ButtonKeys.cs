/*
 * Three mouse buttons: Left as zero, then Right and Middle.
 */
namespace ParadoxNotion
{
	public enum ButtonKeys
	{
		Left,
		Right,
		Middle
	}
}
