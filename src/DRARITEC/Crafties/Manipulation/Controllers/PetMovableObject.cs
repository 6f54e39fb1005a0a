/*
 * A MovableObject subtype that adds no members of its own.
 */
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	public class PetMovableObject : MovableObject
	{

	}
}
