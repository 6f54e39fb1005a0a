/*
 * Lists eight color choices, numbered zero to seven in declaration order.
 */
using DRARITEC.Multiresolution;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor
{
	public enum ColorType
	{
		Red,
		Yellow,
		Green,
		Blue,
		White,
		Black,
		Mix1,
		Mix2
	}
}
