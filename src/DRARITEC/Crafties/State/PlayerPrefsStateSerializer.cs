/*
 * Saves and restores scene and panel state in PlayerPrefs as JSON with embedded type names. Save
 * collects movable groups and static objects into a new SceneState and the shared PanelState,
 * writes both, stores a Unix timestamp and flushes. Load reindexes the scene, reads the panel and
 * every scene's saved state, then takes one of three restore paths, depending on whether the panel
 * knows any characters and whether the current scene has a save. After any path, every SceneObject
 * gets ManualStart. Init must supply the scene list before Load or Reset, since both iterate it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties;
using DRARITEC.Crafties.CameraControllers;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Spawn;
using Newtonsoft.Json;
using Newtonsoft.Json.Utilities;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.State
{
	public class PlayerPrefsStateSerializer : SceneObject, IStateSerializer
    {
        public const string StateKey = "State";
        public const string PanelKey = "Panel";

        /// <summary>
        /// Written into every saved state; the helper rejects states carrying any other value, so
        /// Load treats those saves as incompatible.
        /// </summary>
        public const int SaveFormat = 27;

        [Dependency]
        public ObjectIndexer ObjectIndexer { private get; set; }

        [Dependency]
	    public Container Container { private get; set; }

        [Dependency]
        public IItemsConfig ItemsConfig { private get; set; }

        private List<string> _allScenes;

        public override void Awake()
        {
			base.Awake();
            // Без этого WebGL ругается на GenericStateSerializer сам не понимая почему
	        new CollectionWrapper<KeyValuePair<string, object>>(new Dictionary<string, object>());
	        new CollectionWrapper<KeyValuePair<int, FullObjectState>>(new Dictionary<int, FullObjectState>());
	        new CollectionWrapper<KeyValuePair<string, string>>(new Dictionary<string, string>());
        }

        public void Init(List<string> allScenes)
        {
            _allScenes = allScenes;
        }

        public void Save(string currentScene)
        {

            ObjectIndexer.AllCharacters.Clear();

            var sceneState = new SceneState(SaveFormat);
            var panelState = ObjectIndexer.PanelState;
            // The same PanelState instance is reused, so its Characters map and event subscribers
            // survive; only its groups are rebuilt by the collector.
            panelState.GroupStates.Clear();

            DataCollector.CollectMovableObjects(currentScene, sceneState.GroupStates, panelState);
            DataCollector.CollectStaticObjects(currentScene, sceneState.ObjectStates);

            // With no ScrollController, ScrollPosition keeps its default of the zero vector.
            var scrollController = FindObjectOfType<ScrollController>();
            if (scrollController != null)
            {
                sceneState.ScrollPosition = new SerializedVector3(scrollController.transform.position);
            }

            // TypeNameHandling.All writes .NET type names into the JSON, so polymorphic values
            // inside ObjectState dictionaries deserialize back to their original types.
            var sceneJson = JsonUtils.GetJsonString(sceneState, TypeNameHandling.All, new DictionaryFriendlyContractResolver());
            var panelJson = JsonUtils.GetJsonString(panelState, TypeNameHandling.All, new DictionaryFriendlyContractResolver());
            PlayerPrefs.SetString(PlayerPrefsStateSerializerHelper.SceneKey(currentScene), sceneJson);
            // The panel uses the same key scheme as scenes, giving the key "State_Panel".
            PlayerPrefs.SetString(PlayerPrefsStateSerializerHelper.SceneKey(PanelKey), panelJson);
            // Whole seconds since the Unix epoch, truncated to int.
            int timeStamp = (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
            PlayerPrefs.SetInt("SaveDate", timeStamp);
            PlayerPrefs.Save();
        }

        public void Load(string currentScene)
        {
			var spawner = Container.Resolve<MovableObjectSpawner>(null);
            Debug.Log("Loading: " + currentScene);

            // pre load 
			ObjectIndexer.IndexScene();

	        ObjectIndexer.PanelState = null;
	        ObjectIndexer.AllStates = null;

			PanelState panelState;
			PlayerPrefsStateSerializerHelper.LoadScene(PanelKey, out panelState);
            // A missing, unreadable or wrong-format panel leaves null here and is replaced with an
            // empty one.
            panelState = panelState ?? new PanelState(SaveFormat);

	        ObjectIndexer.PanelState = panelState;
			// If any single scene fails to parse or has the wrong format, LoadScenes returns null,
			// and every scene's saved state is dropped here, not just the broken one.
			ObjectIndexer.AllStates = PlayerPrefsStateSerializerHelper.LoadScenes(_allScenes);
	        if (ObjectIndexer.AllStates == null)
	        {
				Debug.Log("INCOMPATIBLE SAVE. RESETTING");
				ObjectIndexer.AllStates = new Dictionary<string, SceneState>();
	        }

			SceneState sceneState;
			ObjectIndexer.AllStates.TryGetValue(currentScene, out sceneState);

	        // An empty panel means no characters were ever stored: the designer characters are
	        // bound and the rest are created. A known panel with no save for this scene restores
	        // characters from the panel and other scenes. Otherwise the scene is fully restored
	        // from its save.
	        if (panelState.Characters.Count == 0)
	        {
		        DataAcceptor.BindDesignerCharacters(ObjectIndexer);
		        DataAcceptor.CreateRemainingCharacters(ObjectIndexer, spawner);
	        }
	        else if (sceneState == null)
	        {
		        DataAcceptor.BindDesignerCharacterWithStoredCharacterFromPanel(ObjectIndexer, currentScene);
		        DataAcceptor.RemoveNotInitializedGameDesignerCharacters(ObjectIndexer);
		        DataAcceptor.CreateStoredCharactersFromPanel(ObjectIndexer, spawner, null);
				DataAcceptor.CreateStoredCharactersFromOtherScenes(ObjectIndexer, spawner, currentScene, null);
                DataAcceptor.CreateRemainingCharacters(ObjectIndexer, spawner);
				DataAcceptor.CountExtraObjectsFromOtherScenes(ObjectIndexer, currentScene);
	        }
			else
			{
                DataAcceptor.RemoveAllGameDesignerCharacters();

				// One snapshot of the current movable objects is passed to all the creation and
				// restore steps below.
				var existingMos = FindObjectsOfType<MovableObject>().ToList();
                DataAcceptor.CreateStoredCharactersFromCurrentScene(ObjectIndexer, spawner, currentScene, existingMos);
                DataAcceptor.CreateStoredCharactersFromPanel(ObjectIndexer, spawner, existingMos);
				DataAcceptor.CreateStoredCharactersFromOtherScenes(ObjectIndexer, spawner, currentScene, existingMos);
                DataAcceptor.CreateRemainingCharacters(ObjectIndexer, spawner);

                var remainingMovableObjects = DataAcceptor.RestoreMovableObjects(sceneState, existingMos);
				remainingMovableObjects = DataAcceptor.RemoveGameDesignerObjectsInOtherScene(ObjectIndexer, remainingMovableObjects);

                DataAcceptor.RestoreStaticObjects(sceneState);

				DataAcceptor.RestoreRemainingMovableObjects(ObjectIndexer, spawner, sceneState);

				remainingMovableObjects = DataAcceptor.RemoveGameDesignerObjectsExtraLimitIsReached(ObjectIndexer, remainingMovableObjects, ItemsConfig);
				remainingMovableObjects = DataAcceptor.RemoveGameDesignerObjectsConflictingInSlots(ObjectIndexer, remainingMovableObjects);

                DataAcceptor.CountExtraObjectsFromOtherScenes(ObjectIndexer, currentScene);

                var scrollController = FindObjectOfType<ScrollController>();
                if (scrollController != null)
                {
                    // Scroll position is restored only when the scene had a save.
                    scrollController.transform.position = sceneState.ScrollPosition.ToVector3();
                }
            }


            var sceneObjects = FindObjectsOfType<SceneObject>();
            foreach (var sceneObject in sceneObjects)
            {
                // DontRequireReceiver lets objects without a ManualStart method pass silently;
                // only active objects are found.
                sceneObject.SendMessage("ManualStart", SendMessageOptions.DontRequireReceiver);
            }
        }

	    /// <summary>
	    /// Deletes every scene key and the panel key; the SaveDate entry is left in place.
	    /// </summary>
	    public void Reset()
        {
            foreach (var scene in _allScenes)
            {
                PlayerPrefs.DeleteKey(PlayerPrefsStateSerializerHelper.SceneKey(scene));
            }
            PlayerPrefs.DeleteKey(PlayerPrefsStateSerializerHelper.SceneKey(PanelKey));
            PlayerPrefs.Save();
        }
    }
}
