/*
 * Declares a tool that reports its ToolType, is switched on and off, is given a color, and is fed
 * touch arrays.
 */
namespace DRARITEC.Crafties.CharEditor
{
	using UnityEngine;

	internal interface ITextureEditorTool
	{
		ToolType ToolType { get; }

		void Activate(Transform transform, int tileNumber);

		void Deactivate();

		void SetColor(Color color);

		void Interact(Touch3D[] touches);
	}
}
