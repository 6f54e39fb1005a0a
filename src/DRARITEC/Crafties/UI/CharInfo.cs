/*
 * A serializable record of a character's name and its starting scene.
 */
using System;

namespace DRARITEC.Crafties.UI
{
	[Serializable]
	public class CharInfo
	{
		public string Name;
		public string OriginalScene;
	}
}
