#region

using ParadoxNotion.Design;
using UnityEngine;

#endregion

namespace NodeCanvas.DialogueTrees
{

	///Use this interface in anythign that will be used as an Actor in a DialogueTree
	public interface IDialogueActor
	{

		///The name of the actor
		string name { get; }
		///The portrait to use for the actor
		Texture2D portrait { get; }
		///The portraitSprite to use for the actor. Sprite has more options than just a Texture2D and usually priority.
		Sprite portraitSprite { get; }
		///The dialogue color to use for the actors statements texts
		Color dialogueColor { get; }
		///The dialogue position to use related to the actor transform
		Vector3 dialoguePosition { get; }
		///A reference to the actor transform for positioning
		Transform transform { get; }
		///Will be used by what ever task is executing
		string speech { get; set; }
	}
}
