/*
 * Names five tile choices, valued zero through four in order.
 */
using DRARITEC.Multiresolution;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor
{
	public enum TileType
	{
		Tile01,
		Tile02,
		Tile03,
		Tile04,
		Tile05
	}
}
