/*
 * Two values: Start as the zero default, and Finished.
 */
using DRARITEC.Multiresolution;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Generators
{
	public enum DragStartType
	{
		Start,
		Finished
	}
}
