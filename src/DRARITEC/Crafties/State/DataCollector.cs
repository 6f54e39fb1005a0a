/*
 * Takes the current state from the live scene objects. Each live movable becomes a group of its
 * serializable states and is routed to the panel or to the scene list according to where its
 * owning character is recorded, while state-serializable scene objects outside any movable are
 * saved one by one. Both methods skip objects flagged as destroying.
 */
using DRARITEC.Crafties.Manipulation.Controllers;
using System.Collections.Generic;
using System.Linq;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.State
{
    public static class DataCollector
    {
        public static void CollectMovableObjects(string currentScene, List<GroupState> sceneGroups, PanelState panelState)
        {
            var sceneMovables = GameObject.FindObjectsOfType<MovableObject>().ToArray();

            foreach (var movable in sceneMovables)
            {
                if (movable.IsDestroying) continue;

                var state = new GroupState()
                {
                    GroupId = movable.UniqueId.Guid,
                    GroupName = movable.name
                };

                // Items are keyed by position in IterateStateSerializable and null states are
                // skipped, so keys can have gaps and key 0 exists only when the first component
                // has state.
                var serializables = movable.IterateStateSerializable().ToArray();
                    
                for (var i = 0; i < serializables.Length; i++)
                {
                    var serializable = serializables[i];
                    var serState = serializable.State;
                    if (serState == null) continue;

                    state.Items.Add(i, new FullObjectState
                    {
                        UniqueId = serializable.UniqueId,
                        State = serState
                    });
                }

                // Manage char items in pane
                if (state.Items.ContainsKey(0)) // that mean this is a top GroupState
                {
                    // GetComponentInParent includes the object itself, so a character and anything
                    // it carries go where PanelState.Characters records that character; other
                    // movables go to the current scene, and groups recorded in any other scene are
                    // not collected.
                    var character = movable.GetComponentInParent<CharacterMovableObject>();
                    var groupScene = character != null ? 
                        panelState.Characters[character.name] : 
                        currentScene;
                    
                    if (groupScene == "LOC_Panel")
                    {
                         panelState.GroupStates.Add(state);
                    }
                    else if (groupScene == currentScene)
                    {
                         sceneGroups.Add(state);
                    }
                }
            }
        }

        public static void CollectStaticObjects(string currentScene, List<FullObjectState> staticObjectStates)
        {
            var sceneStatics = GameObject.FindObjectsOfType<SceneObject>();

            foreach (var serializable in sceneStatics)
            {
                var stateSerializable = serializable as IStateSerializable;
                if (stateSerializable == null) continue;

                if (serializable.IsDestroying) continue;

                // this is movable
                if (serializable.GetComponentInParent<MovableObject>() != null) continue;

                var serState = stateSerializable.State;
                if (serState == null) continue;

                staticObjectStates.Add(new FullObjectState
                {
                    UniqueId = stateSerializable.UniqueId,
                    State = serState
                });
            }
        }
    }
}
