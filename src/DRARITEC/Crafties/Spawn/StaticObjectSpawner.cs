/*
 * Static counterpart for plain GameObjects with a fixed one-second tween. Spawn places an instance
 * and, unless the ease is Unset, scales it up from zero. Despawn marks child SceneObjects
 * Destroying, optionally scales to zero, then marks them Destroyed and destroys the object.
 */
using DG.Tweening;
using DRARITEC.Unity;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Spawn
{
	public static class StaticObjectSpawner
	{
		public static GameObject Spawn(GameObject prefab, Vector3 pos, Ease ease = Ease.OutQuint)
		{
			var fx = GameObjectUtils.InstantiatePrefab(prefab);
			fx.transform.position = pos;

			if (ease != Ease.Unset)
			{
				fx.transform.localScale = Vector3.zero;
				fx.transform.DOScale(Vector3.one, 1f).SetEase(ease);
			}

			return fx;
		}

		public static void Despawn(GameObject go, Ease ease = Ease.OutQuint)
		{
			foreach (var sceneObject in go.GetComponentsInChildren<SceneObject>())
			{
				sceneObject.LifeCycle = LifeCycle.Destroying;
			}

			// Ease.Unset skips the tween and finalizes within the same call.
			if (ease != Ease.Unset)
			{
				go.transform
					.DOScale(Vector3.zero, 1f)
					.SetEase(ease)
					.OnComplete(() =>
					{
						FinalizeDespawn(go);
					});
			}
			else
			{
				FinalizeDespawn(go);
			}
		}

		static void FinalizeDespawn(GameObject go)
		{
			// Dispose all scene objects
			foreach (var sceneObject in go.GetComponentsInChildren<SceneObject>())
			{
				sceneObject.LifeCycle = LifeCycle.Destroyed;
			}

			Object.Destroy(go);
		}
	}
}
