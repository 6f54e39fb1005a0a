/*
 * Five acceptance outcomes; None is zero, so it is the value of an unset result.
 */
using DRARITEC.Multiresolution;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Drop
{
	public enum SlotAcceptResult
	{
		None,
		Accept,
		FakeAccept,
		InteractionAccept,
		DontAccept
	}
}
