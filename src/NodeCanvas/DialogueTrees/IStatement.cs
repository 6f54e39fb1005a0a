#region

using UnityEngine;

#endregion

namespace NodeCanvas.DialogueTrees
{
	///Use this interface to define multiple possible statements in a NodeCanvas DialogueTree node
	public interface IStatement
	{
		/// <summary>
		/// All three members are read-only: text, audio clip, and meta string.
		/// </summary>
		string text { get; }
		AudioClip audio { get; }
		string meta { get; }
	}
}
