/*
 * Turns the UI's back and shot button callbacks into events, logging each press; with no
 * subscriber a press is only logged.
 */
using System;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor {
	class PhotoCameraView : MonoBehaviour {
		public event Action BackButtonPressed;
		public event Action ShotButtonPressed;

		public void OnBackButtonPressed() {
			Debug.Log("Back button pressed");
			if (BackButtonPressed != null) {
				BackButtonPressed();
			}
		}

		public void OnShotButtonPressed() {
			Debug.Log("Shot button pressed");
			if (ShotButtonPressed != null) {
				ShotButtonPressed();
			}
		}
	}
}
