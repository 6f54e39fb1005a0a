using DRARITEC.Crafties.Manipulation.Controllers;
using UnityEngine;

namespace DRARITEC.Crafties.UI
{
	/// <summary>
	/// Shows, on a character's panel icon, the item held in one of its slots: the sprite named as the
	/// item.
	/// </summary>
	public class CharacterSlotView : MonoBehaviour
	{
		public void Init(MovableObject movableObject)
		{
			GetComponent<UISprite>().spriteName = movableObject.name;
		}
	}
}
