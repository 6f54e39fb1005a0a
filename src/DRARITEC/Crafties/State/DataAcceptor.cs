/*
 * Rebuilds a scene's objects from saved state and removes designer-placed objects that conflict
 * with that state. Characters are bound, spawned or removed according to the scene each one is
 * recorded in by PanelState.Characters, with groups popped from the panel, the current scene or
 * other scene states, and slotted children restored recursively. Groups are popped as they are
 * used, so a group consumed by one step is gone for any later step that searches the same state.
 * The Remove methods each return the candidates they kept, so they can be chained as successive
 * filters over the designer items.
 */
using DG.Tweening;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Spawn;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Crafties.State
{
    public static class DataAcceptor
    {
        /// <summary>
        /// This will bind character creation game items with character created from game designer
        /// </summary>
        /// <param name="objectIndexer"></param>
        public static void BindDesignerCharacters(ObjectIndexer objectIndexer)
        {
            // FindObjectsOfType returns only active objects, so inactive designer characters are
            // never bound.
            var designerCharacters = GameObject.FindObjectsOfType<CharacterMovableObject>();
            foreach (var designerCharacter in designerCharacters)
            {
                objectIndexer.AllCharacters.Add(designerCharacter);
            }
        }

        /// <summary>
        /// This will remove every character present in the scene
        /// </summary>
        public static void RemoveAllGameDesignerCharacters()
        {
            var gameDesignerCharacters = GameObject.FindObjectsOfType<CharacterMovableObject>();   
            foreach (var designerCharacter in gameDesignerCharacters)
            {
                SafeDestroy(designerCharacter);
            }
        }

        /// <summary>
        /// This will remove any character that is not listed in objectIndexer.AllCharacters
        /// </summary>
        /// <param name="objectIndexer"></param>
        public static void RemoveNotInitializedGameDesignerCharacters(ObjectIndexer objectIndexer)
        {
            var gameDesignerCharacters = GameObject.FindObjectsOfType<CharacterMovableObject>();
            foreach (var designerCharacter in gameDesignerCharacters)
            {
                // Only characters already in AllCharacters survive, so a bind step has to run
                // first; with AllCharacters empty every designer character is destroyed.
                if (objectIndexer.AllCharacters.Contains(designerCharacter)) continue;

                SafeDestroy(designerCharacter);
            }
        }

        /// <summary>
        /// This will bind character creation game items with character created from game designer
        /// for valid scenes only
        /// </summary>
        /// <param name="objectIndexer"></param>
        /// <param name="currentScene"></param>
        public static void BindDesignerCharacterWithStoredCharacterFromPanel(ObjectIndexer objectIndexer, string currentScene)
        {
            var designerCharacters = GameObject.FindObjectsOfType<CharacterMovableObject>();
            foreach (var designerCharacter in designerCharacters)
            {
                // A character is bound only when the panel records it in the scene being loaded;
                // the lookup uses the GameObject name, so the object's name must equal the stored
                // key.
                if (objectIndexer.PanelState.Characters[designerCharacter.name] != currentScene) continue;
                objectIndexer.AllCharacters.Add(designerCharacter);
            }
        }

        public static void CreateRemainingCharacters(ObjectIndexer objectIndexer, MovableObjectSpawner spawner)
        {
            for (int i = 0; i < objectIndexer.CharsInfo.Length; i++)
            {
                string originalName = objectIndexer.CharsInfo[i].Name;
                // A count of zero means no bound or spawned character has this name; e.g.
                // CharsInfo names A, B and C with AllCharacters holding only B spawns A and C.
                if (objectIndexer.AllCharacters.Count(mo => mo.name == originalName) == 0)
                {
                    // Spawned at the origin with no easing and physics disabled, tagged as coming
                    // from another scene.
                    spawner.Spawn(
                        originalName,
                        Vector3.zero, Ease.Unset,
                        PhysicsSpawnState.Disabled,
                        SpawnReason.StateLoaderOtherScene
                    );
                }
            }
        }

        public static void CreateStoredCharactersFromCurrentScene(ObjectIndexer objectIndexer, MovableObjectSpawner spawner, 
            string currentScene, List<MovableObject> gameDesignerItems)
        {
            // The current scene must have a stored state, since every character below is checked
            // against it.
            var currentSceneState = objectIndexer.AllStates[currentScene];
            foreach (var charObj in objectIndexer.PanelState.Characters) 
            {
                // Characters recorded in this scene are spawned from its state together with the
                // contents of their slots.
                if (charObj.Value == currentScene)
                {
                    SpawnObjectFromScene(spawner, currentSceneState, charObj.Key, gameDesignerItems, 
                        SpawnReason.StateLoaderCurrentScene);
                }
                else
                {
                    // A character recorded elsewhere must not appear here, so its group is removed
                    // from this scene's state; characters with no group in it are skipped.
                    var charInScene = currentSceneState.PopGroupByName(charObj.Key);
                    if (charInScene == null) continue;

                    // Remove objects that character has on hands ...
                    foreach (var item in charInScene.Items)
                    {
                        object attachedId;
                        // An Attached entry holds the id of an object in the character's hands;
                        // popping that group too keeps later restore steps from finding it in this
                        // scene.
                        if (item.Value.State.TryGetValue("Attached", out attachedId))
                        {
                            // The cast expects the stored value to be a string; any other type
                            // throws InvalidCastException.
                            string id = (string)attachedId;
                            currentSceneState.PopGroupById(id);
                        }
                    }
                }
            }
        }

        public static void CreateStoredCharactersFromPanel(ObjectIndexer objectIndexer, MovableObjectSpawner spawner, List<MovableObject> gameDesignerItems)
        {
            var panel = objectIndexer.PanelState;
            foreach (var charObj in panel.Characters) 
            {
                // LOC_Panel marks characters held on the panel rather than in a scene; they are
                // spawned from the panel's own state.
                if (charObj.Value == "LOC_Panel")
                {
                    SpawnObjectFromScene(spawner, panel, charObj.Key, gameDesignerItems, 
                        SpawnReason.StateLoaderOtherScene);
                }
            }
        }

        public static void CreateStoredCharactersFromOtherScenes(ObjectIndexer objectIndexer, MovableObjectSpawner spawner, 
            string currentScene, List<MovableObject> gameDesignerItems)
        {
            var panel = objectIndexer.PanelState;
            foreach (var charObj in panel.Characters) 
            {
                // Characters in the current scene are left to
                // CreateStoredCharactersFromCurrentScene.
                if (charObj.Value == currentScene) continue;

                SceneState scene;
                objectIndexer.AllStates.TryGetValue(charObj.Value, out scene);
                // Characters whose recorded scene has no stored state are skipped.
                if (scene == null) continue;

                SpawnObjectFromScene(spawner, scene, charObj.Key, gameDesignerItems, 
                    SpawnReason.StateLoaderOtherScene);
            }
        }

        /// <summary>
        /// Walks every state-serializable component; each SlotDropDetector with an attached id
        /// pulls that child's group from the same state, restores a matching designer item or
        /// spawns a new one, then recurses so slots inside the child are filled too.
        /// </summary>
        private static void RestoreObjectsInSlots(MovableObjectSpawner spawner, MovableObject mobject, SceneStateBase sceneState,
            List<MovableObject> gameDesignerItems, SpawnReason spawnReason)
        {
            // Check if there is a slot child
            foreach (var serializable in mobject.IterateStateSerializable())
            {
                var hook = serializable as SlotDropDetector;
                if(hook != null && hook.AttachedUniqueId != null)
                {
                    var child = sceneState.PopGroupById(hook.AttachedUniqueId);
                    // With a null designer list every slotted child is spawned from state.
                    var foundChild = gameDesignerItems != null ? gameDesignerItems.FirstOrDefault(mo => mo.UniqueId.Guid == hook.AttachedUniqueId) : null;
                    if (foundChild == null)
                    {
                        foundChild = spawner.InitializeFromState(child, spawnReason);
                    }
                    else
                    {
                        foundChild.SetGroupState(child);
                        // The reused designer item is taken out of the list so later steps no
                        // longer treat it as unclaimed.
                        gameDesignerItems.Remove(foundChild);
                    }

                    RestoreObjectsInSlots(spawner, foundChild, sceneState, gameDesignerItems, spawnReason);
                }
            }
        }

        private static void SpawnObjectFromScene(MovableObjectSpawner spawner, SceneStateBase sceneState, string groupKey, 
            List<MovableObject> gameDesignerItems, SpawnReason spawnReason)
        {
            // The group is popped by name, so a character group can be spawned only once from a
            // given state.
            var mobject = spawner.InitializeFromState(sceneState.PopGroupByName(groupKey), spawnReason);
            RestoreObjectsInSlots(spawner, mobject, sceneState, gameDesignerItems, spawnReason);
        }

        /// <summary>
        /// Applies stored group state to designer-placed non-character objects whose Guid matches a
        /// group id, and returns those with no stored group so later steps can filter them.
        /// </summary>
        public static List<MovableObject> RestoreMovableObjects(SceneState sceneState, List<MovableObject> mobjects)
        {
            var notInitializedMobjects = new List<MovableObject>();

            foreach (var mobject in mobjects)
            {
                if (mobject is CharacterMovableObject) continue;

                var group = sceneState.PopGroupById(mobject.UniqueId.Guid);
                if (group == null) // Game Designer Item has no state
                {
                    notInitializedMobjects.Add(mobject);
                    continue;
                }

                // Game Designer Items can be restored
                mobject.SetGroupState(group);
                continue;
            }

            return notInitializedMobjects;
        }

        public static void RestoreStaticObjects(SceneState sceneState)
        {
            // Each SceneObject that implements IStateSerializable takes the state saved under its
            // UniqueId; objects with no saved entry keep their designer state.
            var staticSerializables = GameObject.FindObjectsOfType<SceneObject>();
            foreach (var serializable in staticSerializables)
            {
                var stateSerializable = serializable as IStateSerializable;
                if (stateSerializable == null) continue;

                var found = sceneState.ObjectStates.FirstOrDefault(l => l.UniqueId == stateSerializable.UniqueId);
                if (found != null) stateSerializable.State = found.State;
            }
        }

        public static void RestoreRemainingMovableObjects(ObjectIndexer objectIndexer, MovableObjectSpawner spawner, SceneState sceneState)
        {
            foreach (var group in sceneState.GroupStates)
            {
                var found = ObjectIndexer.GetMovableObjectById(group.GroupId);
                // A group is spawned only when its name lacks the CHA_ prefix, no live object has
                // its id, and the id is found in the panel or any entry of AllStates.
                if (!group.GroupName.StartsWith("CHA_") && found == null && DataAcceptor.IsExistInOtherScene(objectIndexer, group.GroupId))
                {
                    spawner.InitializeFromState(group, SpawnReason.StateLoaderCurrentScene);
                }
            }
        }

        /// <summary>
        /// Each group whose first item is flagged Extra adds one for its name, across the panel and
        /// every stored scene except the current one; e.g. two Extra groups named Hat on the panel
        /// and one in another scene add three for Hat.
        /// </summary>
        public static void CountExtraObjectsFromOtherScenes(ObjectIndexer objectIndexer, string currentScene)
        {
            foreach (var group in objectIndexer.PanelState.GroupStates)
            {
                // Items[0] reads key 0, which DataCollector saves only for top-level groups, so
                // every stored group is expected to have it.
                if (group.Items[0].UniqueId.Extra)
                {
                    objectIndexer.IncrementCount(group.GroupName);
                }
            }

            foreach (var state in objectIndexer.AllStates)
            {
                if (state.Key == currentScene) continue;

                foreach (var group in state.Value.GroupStates)
                {
                    if (group.Items[0].UniqueId.Extra)
                    {
                        objectIndexer.IncrementCount(group.GroupName);
                    }
                }
            }
        }

        public static List<MovableObject> RemoveGameDesignerObjectsInOtherScene(ObjectIndexer objectIndexer,
            IEnumerable<MovableObject> candidates)
        {
            var notDestroyedObjects = new List<MovableObject>();

            foreach (var mobject in candidates)
            {
                // Candidates whose Guid is a group id in the panel or in any entry of AllStates
                // are destroyed; the rest are returned.
                if (IsExistInOtherScene(objectIndexer, mobject.UniqueId.Guid))
                {
                    DataAcceptor.SafeDestroy(mobject);
                    continue;
                }

                notDestroyedObjects.Add(mobject);
            }

            return notDestroyedObjects;
        }

        private static bool IsExistInOtherScene(ObjectIndexer objectIndexer, string id)
        {
            if (objectIndexer.PanelState.GroupStates.Any(g => g.GroupId == id)) return true;

            if (objectIndexer.AllStates.Values.SelectMany(state => state.GroupStates.Where(g => g.GroupId == id)).Any()) return true;

            return false;
        }

        public static List<MovableObject> RemoveGameDesignerObjectsExtraLimitIsReached(ObjectIndexer objectIndexer,
            IEnumerable<MovableObject> candidates, IItemsConfig itemsConfig)
        {
            var notDestroyedObjects = new List<MovableObject>();

            foreach (var mobject in candidates)
            {
                bool isDestroyed = false;

                // Destroys designer objects whose name ObjectIndexer reports as no longer
                // available to create.
                if (!objectIndexer.IsCreationSubElementAvailable(mobject.name))
                {
                    isDestroyed = true;
                    SafeDestroy(mobject);
                }

                if (!isDestroyed) notDestroyedObjects.Add(mobject);
            }

            return notDestroyedObjects;
        }

        public static List<MovableObject> RemoveGameDesignerObjectsConflictingInSlots(ObjectIndexer objectIndexer,
            IEnumerable<MovableObject> candidates)
        {
            var notDestroyedObjects = new List<MovableObject>();

            foreach (var mobject in candidates)
            {
                // GetComponentInParent also checks the object itself, so a candidate that is, or
                // sits under, a slot already holding an attachment is destroyed.
                var hook = mobject.GetComponentInParent<SlotDropDetector>();
                if (hook != null && hook.AttachedUniqueId != null)
                {
                    DataAcceptor.SafeDestroy(mobject);
                    continue;
                }

                notDestroyedObjects.Add(mobject);
            }

            return notDestroyedObjects;
        }

        public static List<MovableObject> RemoveGameDesignerObjectsConflictingWithObjects(ObjectIndexer objectIndexer,
            IEnumerable<MovableObject> candidates)
        {
            var notDestroyedObjects = new List<MovableObject>();

            foreach (var mobject in candidates)
            {
                bool isDestroyed = false;

                // Objects under any drop detector are skipped; others are probed at the bounds
                // centre and its four corners in the XY plane at the centre's depth, e.g. centre
                // (0,0,0) with extents (1,2,3) probes (0,0,0), (-1,-2,0), (-1,2,0), (1,-2,0) and
                // (1,2,0).
                if(mobject.GetComponentInParent<IDropDetector>() == null)
                {
                    Vector3[] points = new Vector3[5];
                    var bounds = mobject.Collision.GetBounds();
                    points[0] = bounds.center;
                    points[1] = new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y - bounds.extents.y, bounds.center.z);
                    points[2] = new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y + bounds.extents.y, bounds.center.z);
                    points[3] = new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y - bounds.extents.y, bounds.center.z);
                    points[4] = new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y + bounds.extents.y, bounds.center.z);

                    foreach (var point in points)
                    {
                        // Draws each probe line for two seconds as a debug aid.
                        Debug.DrawLine(mobject.transform.position, point, Color.blue, 2);

                        // A zero-radius sphere returns the colliders on the movable layers that
                        // contain the point.
                        var underlyings = Physics.OverlapSphere(point, 0, Layers.MovableMask());
                        foreach (var underlying in underlyings)
                        {
                            var underlyingObject = underlying.GetComponentInParent<MovableObject>();
                            // The candidate's own colliders are ignored; a hit on any other
                            // collider destroys the candidate and stops probing.
                            if (mobject == underlyingObject) continue;

                            DataAcceptor.SafeDestroy(mobject);
                            isDestroyed = true;
                            break;
                        }

                        if (isDestroyed) break;
                    }
                }

                if (!isDestroyed) notDestroyedObjects.Add(mobject);
            }

            return notDestroyedObjects;
        }

        /// <summary>
        /// Detaches the object and flags every SceneObject in it as Destroying before Destroy,
        /// because Unity removes the object only at the end of the frame and FindObjectsOfType can
        /// still return it until then.
        /// </summary>
        private static void SafeDestroy(MovableObject mo)
        {
            mo.transform.parent = null;
            foreach (var sceneObject in mo.GetComponentsInChildren<SceneObject>())
            {
                sceneObject.LifeCycle = LifeCycle.Destroying;
            }

            GameObject.Destroy(mo.gameObject);
        }
    }
}
