/*
 * Exposes a single read-only Unity Color value.
 */
namespace DRARITEC.Crafties.Manipulation.Controllers.PaintedObjects
{
	using UnityEngine;

	internal interface IColor
	{
		Color Color { get; }
	}
}
