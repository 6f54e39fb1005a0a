/*
 * Shows a live webcam feed on the attached UITexture, preferring a camera that is not
 * front-facing, and each frame corrects for the feed's vertical mirroring and rotation. Stop
 * freezes the current frame into a Texture2D and releases the webcam, and OnDestroy frees
 * whichever texture is left. With no camera, Start leaves the texture unset.
 */
using System;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor {
	[RequireComponent(typeof(UITexture))]
	class PhotoTexture : MonoBehaviour {
		public Texture Texture { get { return _texture; } }
		public string CameraName { get; private set; }

		[SerializeField]
		private int _width = 256;
		[SerializeField]
		private int _height = 256;

		private WebCamTexture _texture;
		private Quaternion _baseRotation;
		private bool _stopped;

		public static bool CanBeActivated() {
			return WebCamTexture.devices.Length > 0;
		}

		public void OnDestroy() {
			if (_texture != null) {
				_texture.Stop();
				UnityEngine.Object.DestroyObject(_texture);
				_stopped = true;
				_texture = null;
				GetComponent<UITexture>().mainTexture = null;
			} else if (_stopped) {
				// After Stop, the shown texture is the snapshot created there, so it is destroyed
				// here.
				UnityEngine.Object.Destroy(GetComponent<UITexture>().mainTexture);
			}
		}

		public void Stop() {
			if (_texture != null) {
				var snapshot = new Texture2D(_texture.width, _texture.height);

				snapshot.SetPixels(_texture.GetPixels());
				snapshot.Apply();

				var uiTexture = GetComponent<UITexture>();
				uiTexture.mainTexture = snapshot;
				// Undoes the mirroring scale from Update, which skips stopped photos from now on.
				transform.localScale = Vector3.one;

				_texture.Stop();
				UnityEngine.Object.Destroy(_texture);
				_texture = null;
				_stopped = true;
			}
		}

		public void Start() {
			if (!CanBeActivated()) {
				return;
			}

			var device = SelectCameraDevice();
			_texture = new WebCamTexture(device.name, _width, _height);
			_baseRotation = transform.rotation;

			GetComponent<UITexture>().mainTexture = _texture;
			_texture.Play();

			CameraName = device.name;
		}

		public void Update() {
			if (_stopped) {
				return;
			}
			if (_texture == null) {
				return;
			}

			float vMirroring = _texture.videoVerticallyMirrored ? -1f : 1f;
			transform.localScale = new Vector3(1, vMirroring, 0);

			// Builds on the rotation saved in Start, so the angle is not added again every frame.
			transform.rotation = _baseRotation * Quaternion.AngleAxis(_texture.videoRotationAngle, Vector3.forward);
		}

		private WebCamDevice SelectCameraDevice() {
			foreach (var device in WebCamTexture.devices) {
				if (!device.isFrontFacing) {
					return device;
				}
			}

			return WebCamTexture.devices[0];
		}
	}
}
