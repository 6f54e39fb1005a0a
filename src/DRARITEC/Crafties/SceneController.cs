/*
 * Persistent controller that loads scenes asynchronously and saves or loads per-scene state
 * through IStateSerializer, but only for the listed gameplay scenes. After each load it switches
 * the music, signals the UI state machine and records the entry time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.Statistics;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties
{
	public class SceneController : SceneObject
	{
		readonly List<string> _gameplayScenes = new List<string> {"LOC_Forest", "LOC_Kitchen", "LOC_AriRoom", "LOC_RepairRoom", "LOC_Garden", "LOC_Island"};
		string _currentScene;
		public bool _levelLoading;
		/// <summary>
		/// Frames, set to 10 by LoadLevel and counted down in Update once loading ends; pause and
		/// quit saves are skipped until it reaches zero.
		/// </summary>
		public int _levelLoadingRelax;

		public string CurrentScene
		{
			get { return _currentScene; }
		}

		#region Dependencies

		[Dependency]
		public MusicController MusicController { private get; set; }

		[Dependency]
		public IStateSerializer StateSerializer { private get; set; }

		[Dependency("UiFsm")]
		public FSMOwner UiFsm { protected get; set; }

		[Dependency]
		public StatsCollector StatsCollector { private get; set; }

		#endregion

		public override void Awake()
		{
			base.Awake();
			DontDestroyOnLoad(this);

			StateSerializer.Init(_gameplayScenes);
		}

		public void SwitchScene(string scene)
		{
			// Switching to the current scene does nothing. The outgoing scene is saved only if it
			// is a gameplay scene and no load is running; the initial null scene never matches.
			if (_currentScene != scene)
			{
				if (!_levelLoading && _gameplayScenes.Contains(_currentScene))
				{
					StateSerializer.Save(_currentScene);
				}

				LoadLevel(scene);
			}
		}

		void LoadLevel(string levelToLoad)
		{
			_levelLoading = true;
			_levelLoadingRelax = 10;
			StartCoroutine(LoadLevelCoroutine(levelToLoad));
		}

		public IEnumerator LoadLevelCoroutine(string levelToLoad)
		{
			// Set before the async load starts, so CurrentScene already names the target while
			// loading.
			_currentScene = levelToLoad;
			yield return Application.LoadLevelAsync(levelToLoad);

			// State is loaded only after the load has finished, and only for gameplay scenes.
			if (_gameplayScenes.Contains(_currentScene))
			{
				StateSerializer.Load(_currentScene);
			}

			StatsCollector.SceneStart(levelToLoad);
			OnLevelLoaded();
		}

		public void ResetAllScenes()
		{
			StateSerializer.Reset();
		}

		private void OnLevelLoaded()
		{
			MusicController.SwitchTo(_currentScene);
			UiFsm.SendEvent("OnLevelWasLoaded");
			_levelLoading = false;

			if (_gameplayScenes.Contains(_currentScene))
			{
				// Unix time in seconds, truncated to int, stored in PlayerPrefs under
				// "SceneEnterData".
				var unixTimestamp = (int) (DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
				PlayerPrefs.SetInt("SceneEnterData", unixTimestamp);
			}
		}

		void Update()
		{
			if (!_levelLoading && _levelLoadingRelax > 0)
			{
				_levelLoadingRelax--;
			}
		}

		void OnApplicationQuit()
		{
			TrySaveState();
		}

		void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
			{
				TrySaveState();
			}
		}

		private void TrySaveState()
		{
			// Saves on pause or quit only when no load is running, the post-load countdown is zero
			// and the scene is a gameplay scene.
			if (!_levelLoading && _levelLoadingRelax == 0 && _gameplayScenes.Contains(_currentScene))
			{
				StateSerializer.Save(_currentScene);
			}
		}
	}
}
