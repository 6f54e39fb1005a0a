/*
 * Runs the photo-camera tool. Activate adds the camera UI under the scene's UIRoot and hooks up
 * its buttons. Back stops the feed and throws the UI away. Shot freezes the photo tile, moves it
 * under the attach root and wraps it in a TileDragAssistant, after which Interact forwards touches
 * to move it. Calling Activate again while active does nothing.
 */
using System;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor {

	class PhotoCameraController : ITextureEditorTool {
		public PhotoCameraController(GameObject uiPrefab, GameObject attachRoot) {
			_prefab = uiPrefab;
			_attachRoot = attachRoot;
		}

		private readonly GameObject _prefab;
		private readonly GameObject _attachRoot;

		private GameObject _ui;
		private TileDragAssistant _assistant;
		private GameObject _photoTile;

		public ToolType ToolType { get { return ToolType.PhotoCamera; } }
		private bool IsActiveNow { get; set; }

		public void Activate(Transform transform = null, int tileNumber = -1) {
			if (IsActiveNow) {
				return;
			}

			_ui = NGUITools.AddChild(UnityEngine.Object.FindObjectOfType<UIRoot>().gameObject, _prefab);
			_photoTile = _ui.GetComponentInChildren<PhotoTexture>().gameObject;
			PhotoCameraView view = (_ui.GetComponentInChildren<PhotoCameraView>());
			view.BackButtonPressed += OnBackButtonPressed;
			view.ShotButtonPressed += OnShotButtonPressed;
			// Disposes the drag assistant from an earlier shot, so that tile no longer follows
			// touches.
			ClearAssistant();

			IsActiveNow = true;
		}

		public void Deactivate() {
			if (_ui != null) {
				UnityEngine.Object.Destroy(_ui);
				_ui = null;
				IsActiveNow = false;
			}

			ClearAssistant();
		}

		private void ClearAssistant() {
			if (_assistant != null) {
				_assistant.Dispose();
				_assistant = null;
			}
		}

		// ITextureEditorTool
		public void SetColor(Color color) { }
		public void Interact(Touch3D[] touches) {
			if (_assistant != null) {
				_assistant.Interact(touches);
			}
		}

		private void OnBackButtonPressed() {
			_photoTile.GetComponentInChildren<PhotoTexture>().Stop();
			_ui.transform.parent = null;
			UnityEngine.Object.Destroy(_ui);
			_ui = null;
			IsActiveNow = false;
		}

		private void OnShotButtonPressed() {
			_photoTile.GetComponentInChildren<PhotoTexture>().Stop();
			// Reparented before the UI is destroyed, since Destroy also removes children and would
			// take the photo with it.
			_photoTile.transform.parent = _attachRoot.transform;
			_assistant = new TileDragAssistant(_photoTile);
			UnityEngine.Object.Destroy(_ui);
			_ui = null;
			IsActiveNow = false;
		}
	}
}
