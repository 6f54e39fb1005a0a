/*
 * Three press phases: Down as zero, then Up and Pressed.
 */
namespace ParadoxNotion
{
	public enum PressTypes
	{
		Down,
		Up,
		Pressed
	}
}
