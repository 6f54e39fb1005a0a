/*
 * Keeps a locker's door colliders in step with its OpenCloseController: opening enables the
 * opened-door set and disables the closed-door set, and closing does the reverse. The door slot
 * detectors are handed to the controller so they stop accepting drops while the door is closed.
 */
using DRARITEC.Crafties.Manipulation.Drop;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	internal class LockerController : StaticObject
	{
		[SerializeField] private Collider[] _closedDoorColliders;
		[SerializeField] private Collider[] _openedDoorColliders;
		[SerializeField] private SlotDropDetector[] _doorSlotDropDetectors;
		
		private OpenCloseController _openCloseController;

		public override void Awake()
		{
			base.Awake();
			_openCloseController = GetComponent<OpenCloseController>();
			_openCloseController.OnClose += OnClose;
			_openCloseController.OnOpen += OnOpen;
			if (_doorSlotDropDetectors.Length > 0)
			{
				_openCloseController.AddSlots(_doorSlotDropDetectors);
			}
		}

		private void OnClose(OpenCloseController openCloseController)
		{
			UpdateDoorCollider(false);
		}

		private void OnOpen(OpenCloseController openCloseController)
		{
			UpdateDoorCollider(true);
		}

		/// <summary>
		/// Runs only from the open and close events, so until the first event the colliders keep
		/// whatever state the scene gives them.
		/// </summary>
		private void UpdateDoorCollider(bool isOpened)
		{
			foreach (var collider in _openedDoorColliders)
			{
				collider.enabled = isOpened;
			}
			foreach (var collider in _closedDoorColliders)
			{
				collider.enabled = !isOpened;
			}
		}
	}
}
