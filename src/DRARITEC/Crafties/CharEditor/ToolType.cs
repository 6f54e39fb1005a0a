/*
 * Names seven tool kinds, valued zero through six in order; ITextureEditorTool reports one of
 * them.
 */
using DRARITEC.Multiresolution;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor
{
	public enum ToolType
	{
		Pen,
		ThinBrush,
		ThickBrush,
		Eraser,
		Tiles,
		PhotoCamera,
		PhotoAlbum
	}
}
