/*
 * Opens a trash can while an acceptable item or a filled matching container is dragged over it,
 * and closes it again afterwards unless the player had tapped it open. _wasOpen holds that tapped
 * choice, starting from the controller's state in Start.
 */
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Manipulation.Drag;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.Manipulation.Tap;
using DRARITEC.Generic.Monads;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers.OpenClose
{
	internal class ForestTrashCanController : StaticObject, IDragDetector, ITapDetector
	{
		[SerializeField]private GarbageSlotDropDetector _slot;
		[SerializeField]private Animator _animator;
		
		private OpenCloseController _openCloseController;
		private bool _wasOpen;

		public override void Awake()
		{
			base.Awake();
			_openCloseController = GetComponent<OpenCloseController>();
			_slot.OnGarbageSlotAcceptCallback += Animate;
		}

		public override void Start()
		{
			base.Start();
			_wasOpen = _openCloseController.IsOpened;
		}

		private void Animate()
		{
			// After the slot accepts garbage, the lid closes only if the can was closed before the
			// drag.
			if (!_wasOpen)
			{
				_openCloseController.Close();
			}
		}

		public void OnDragOver(MovableObject movableObject)
		{
			if (_slot.CanAccept(movableObject))
			{
				_openCloseController.Open();
			}

			foreach (var stateContainer in movableObject.GetComponentsInChildren<StatesContainer>())
			{
				// Covers dragged items carrying a container of the accepted type that holds
				// something, even when the slot would not take the item itself.
				if (stateContainer.ContainerType == _slot.AcceptingContainers && stateContainer.IsAnyState)
				{
					_openCloseController.Open();
					return;
				}
			}

			return;
		}

		public void OnDragAway(MovableObject movableObject)
		{
			if (!_wasOpen)
			{
				_openCloseController.Close();
			}
		}

		public void OnTap()
		{
			_wasOpen = !_wasOpen;
		}
	}
}
