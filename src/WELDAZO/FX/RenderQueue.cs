/*
 * Explicit values from 1000 to 4000, spaced a thousand apart.
 */
namespace WELDAZO.FX
{
	public enum RenderQueue
	{
		Background = 1000,
		Geometry = 2000,
		Transparent = 3000,
		Overlay = 4000
	}
}
