/*
 * Creates a MovableObject from an item string and reports whether the generator is free.
 */
#region

using DRARITEC.Crafties.Manipulation.Controllers;
using UnityEngine;

#endregion

namespace DRARITEC.Crafties.Manipulation.Generators
{
	internal interface IItemGenerator
	{
		MovableObject Generate(string item);
		bool IsFree { get; }
	}
}
