/*
 * Spawns movable objects from a prefab list by name and registers them with ObjectIndexer.
 * Spawning can tween the graphics up from zero while physics waits. Despawning shuts off
 * interaction, marks scene objects Destroying, scales down, then marks them Destroyed and destroys
 * the object. InitializeFromState rebuilds an object from saved group state without a tween.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.State;
using DRARITEC.Unity;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Spawn
{
    public class MovableObjectSpawner : SceneObject
    {
        #region Fields

		[SerializeField]
		float _spawnTime = 1;

        [SerializeField]
	    float _despawnTime = 1;

	    public AnimationCurve FloatAnimation;

        public GameObject ForestFloatingEffectPrefab;

        public GameObject ForestFloatingOnlySlotEffectPrefab;

        public GameObject InteractionEffectPrefab;

	    public GameObject BirdCurvePrefab;

        public GameObject BlobShadowPrefab;

        #endregion

        #region Dependencies

        [Dependency]
        public ObjectIndexer ObjectIndexer { private get; set; }

        #endregion

        #region List

        /// <summary>
        /// Prefabs available for spawning, matched by GameObject name.
        /// </summary>
        [SerializeField]
        List<MovableObject> _objects;

        private void OnDestroy()
        {
            _objects.Clear();
        }

        /// <summary>
        /// Linear search returning the first prefab whose name equals prefabName exactly; logs an
        /// error and returns null if none matches.
        /// </summary>
        private MovableObject FindSpawnObject(string prefabName)
        {
            for (var i = 0; i < _objects.Count; i++)
            {
                if (_objects[i].name == prefabName)
                { return _objects[i]; }
            }

            Debug.LogError("Not found gameObject: " + prefabName);
            return null;
        }

        /// <summary>
        /// index is false when the caller assigns ids itself, as InitializeFromState does.
        /// </summary>
        private MovableObject InternalSpawn(MovableObject movableObjectPrefab, Vector3 pos, Ease ease, PhysicsSpawnState physicState, bool index)
        {
            var movable = GameObjectUtils.InstantiatePrefab(movableObjectPrefab);

            if (index)
            {
                ObjectIndexer.IndexMovableObject(movable, true);
            }

            movable.transform.position = pos;

            // Disabled and DisableOnFinish both start with physics off. Only Disabled turns it
            // back on when the spawn tween completes.
            if (physicState == PhysicsSpawnState.Disabled || physicState == PhysicsSpawnState.DisableOnFinish)
            {
                movable.EnablePhysics(false);
            }

            // Ease.Unset means no tween and LifeCycle left as instantiated. Otherwise the object
            // is Spawning until the scale from zero to one over _spawnTime completes, then Alive.
            if (ease != Ease.Unset)
            {
                movable.LifeCycle = LifeCycle.Spawning;

                movable.Graphics.Transform.localScale = Vector3.zero;
                movable.Graphics.Transform
                    .DOScale(Vector3.one, _spawnTime)
                    .SetEase(ease)
                    .OnComplete(() =>
                    {
                        if (physicState == PhysicsSpawnState.Disabled)
                        {
                            movable.EnablePhysics(true);
                        }

                        movable.LifeCycle = LifeCycle.Alive;
                    });
            }

            return movable;
        }
        #endregion

        public MovableObject SpawnRandom(string[] elements, Vector3 position)
        {
            // Random.Range with int bounds excludes the maximum, so any index can be chosen;
            // elements must not be empty.
            return Spawn(elements[Random.Range(0, elements.Length)], position, Ease.OutQuint, PhysicsSpawnState.Disabled, SpawnReason.User);
        }

		public MovableObject Spawn(string prefabName, Vector3 pos, Ease ease = Ease.OutQuint, PhysicsSpawnState physicState = PhysicsSpawnState.Disabled, SpawnReason reason = SpawnReason.User)
        {
	        var movable = InternalSpawn(FindSpawnObject(prefabName), pos, ease, physicState, true);
	        ObjectIndexer.OnSpawn(movable, reason);
	        return movable;
        }

		public MovableObject InitializeFromState(GroupState group, SpawnReason spawnReason)
        {
	        // The prefab name comes from the UniqueId of the Items entry at key 0. The object
	        // starts at the origin, unindexed and without a tween.
	        var movable = InternalSpawn(FindSpawnObject(group.Items[0].UniqueId.Name), Vector3.zero, Ease.Unset, PhysicsSpawnState.Disabled, false);

		    var targets = movable.IterateStateSerializable().ToArray();

		    foreach (var pair in group.Items)
		    {
			    // Each saved key indexes the IterateStateSerializable order, restoring that
			    // target's id and state; a key outside the array throws.
			    targets[pair.Key].UniqueId = pair.Value.UniqueId;
			    targets[pair.Key].State = pair.Value.State;
		    }

		    for (var i = 0; i < targets.Length; i++)
		    {
			    // Targets the saved group did not cover still have a null Guid and get an id from
			    // the indexer based on their position i.
			    if (targets[i].UniqueId.Guid == null)
			    {
				    ObjectIndexer.SetUniqueIdManually(movable, targets[i], i);
			    }
		    }

			ObjectIndexer.OnSpawn(movable, spawnReason);

	        return movable;
        }

        public void Despawn(MovableObject movable, Ease ease = Ease.OutQuint, bool tweening = true)
        {
            // Interaction, physics and collision are shut off first so the object cannot be
            // touched or collide while it shrinks.
            if (movable.InteractionDrop != null)
            {
                movable.InteractionDrop.gameObject.SetActive(false);
            }

            movable.EnablePhysics(false);
            movable.Collision.GameObject.SetActive(false);

			// Mark all scene objects for destroying
            foreach (var sceneObject in movable.GetComponentsInChildren<SceneObject>())
            {
                // Objects are marked Destroying before the indexer is told, and marked Destroyed
                // only in FinalizeDespawn after any tween.
                sceneObject.LifeCycle = LifeCycle.Destroying;
            }

	        ObjectIndexer.OnDespawn(movable);

            if (ease != Ease.Unset)
            {
                movable.Graphics.Transform
					.DOScale(tweening ? Vector3.zero : Vector3.one, _despawnTime)
                    .SetEase(ease)
					.OnComplete(() =>
					{
						FinalizeDespawn(movable);
					});
            }
            else
            {
				FinalizeDespawn(movable);
            }
        }

		/// <summary>
		/// Sets each child SceneObject to Destroyed before calling Destroy, which Unity carries out
		/// at the end of the frame.
		/// </summary>
		public void FinalizeDespawn(MovableObject movable)
		{
			// Dispose all scene objects
			foreach (var sceneObject in movable.GetComponentsInChildren<SceneObject>())
			{
				sceneObject.LifeCycle = LifeCycle.Destroyed;
			}

			Destroy(movable.gameObject);
		}

        public void CreateEffects(GameObject prefab, Vector3 pos)
        {
            var fx = GameObjectUtils.InstantiatePrefab(prefab);
            fx.transform.position = pos;
        }
    }
}
