using System;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Config
{
	/// <summary>
	/// A location's settings on its "SCENE_SETTINGS" object: the guid the designer gave each of its
	/// scene objects, which the saved state is keyed by.
	/// </summary>
	public class SceneConfig : MonoBehaviour
	{
		[Serializable]
		public class SceneObjectGuid
		{
			public SceneObject Object;
			public string Guid;
		}

		[SerializeField]
		private SceneObjectGuid[] _guids = new SceneObjectGuid[0];

		public string GetGuidForGameObject(SceneObject sceneObject)
		{
			foreach (var entry in _guids)
			{
				if (entry.Object == sceneObject)
				{
					return entry.Guid;
				}
			}

			return null;
		}
	}
}
