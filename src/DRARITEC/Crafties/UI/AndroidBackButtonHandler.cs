/*
 * Makes the Escape key (the Android back button) click this object's UIButton. On Start, a handler
 * disables every other enabled handler and remembers them. On destroy it re-enables them, so the
 * most recently started handler is the one that responds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Crafties.UI
{
	[RequireComponent(typeof(UIButton))]
	internal class AndroidBackButtonHandler: MonoBehaviour
	{
		private List<AndroidBackButtonHandler> _lowerHandlers = new List<AndroidBackButtonHandler>();

		public void Start()
		{
			AndroidBackButtonHandler[] bhs = FindObjectsOfType<AndroidBackButtonHandler>();
			foreach (AndroidBackButtonHandler bh in bhs)
			{
				if (bh == this || !bh.enabled) continue;
				bh.enabled = false;
				_lowerHandlers.Add(bh);
			}
		}

		public void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Debug.Log("Android back button pressed");
				GetComponent<UIButton>().SendMessage("OnClick");
			}
		}

		public void OnDestroy()
		{
			foreach (AndroidBackButtonHandler handler in _lowerHandlers)
			{
				handler.enabled = true;
			}
		}
	}
}
