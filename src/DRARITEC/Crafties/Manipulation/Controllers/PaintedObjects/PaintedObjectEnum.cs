/*
 * Two painted-object kinds: RollerPaint as the zero default, and RollerClear.
 */
using DRARITEC.Multiresolution;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers.PaintedObjects
{
	public enum PaintedObjectEnum
	{
		RollerPaint,
		RollerClear
	}
}
