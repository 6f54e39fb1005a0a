/*
 * Oven-like station: an item dragged over opens the door when the slot is empty and can take it,
 * and the door closes on drag away or accept. When the slot accepts for consumption, a cooked item
 * only shows the effect and sets controlConsume, while any other item shows it, waits a computed
 * delay, is consumed, and the effect hides _fxDelay seconds later. Opening the door hides the
 * effect and stops all coroutines, which cancels a pending consume.
 */
using System.Collections;
using System.Collections.Generic;
using DRARITEC.Crafties.Manipulation.Drag;
using DRARITEC.Crafties.Manipulation.Drop;
using UnityEngine;
using UnityDI;
using DRARITEC.Crafties.Manipulation.Interfaces;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	internal class OwenController : StaticObject, IDragDetector, ISlotAcceptor
	{
		private float _delay;
		[SerializeField] private float _fxDelay = 2f;

		#region Inspector props

		[SerializeField] private GameObject target;
		[SerializeField] private GameObject _mash;
		[SerializeField] private GameObject _internalFx;
		[SerializeField] private ConsumeSlotDropDetector _slot;

		#endregion

		private OpenCloseController _openCloseController;

		private bool _isEffect;
		private bool _canConsume;

		public override void Awake()
		{
			base.Awake();
			_openCloseController = GetComponent<OpenCloseController>();
			_openCloseController.OnOpen += HideEffect;
			_slot.ConsumeAccept += IsCookedChecker;
		}

		void IsCookedChecker(MovableObject movableObject)
		{
			// Components on the item or its children count; an item with no ICooked takes the full
			// path.
			var cookComponent = movableObject.GetComponentInChildren<ICooked>();

			if (cookComponent != null)
			{
				if (cookComponent.IsCooked)
				{
					_slot.controlConsume = true;
					ShowEffectCut();
				}
				else ShowEffectFull(movableObject);
			}
			else
			{
				ShowEffectFull(movableObject);
			}
		}



		public object CheckIfCooked { get; set; }

		public void OnDragOver(MovableObject movableObject)
		{
			if (_slot.AttachedMovableObject == null && _slot.CanAccept(movableObject))
			{
				_openCloseController.Open();
			}
		}

		public void OnDragAway(MovableObject movableObject)
		{
			_openCloseController.Close();
		}

		public SlotAcceptResult OnSlotAccept(MovableObject otherObject, SlotDropDetector slot)
		{
			_openCloseController.Close();
			return SlotAcceptResult.Accept;
		}

		private void ShowEffectFull(MovableObject otherObject)
		{

			ShowEffectCut();
			CheckForDestroyNow();
			StartCoroutine(OwenEffect());
		}
		private void ShowEffectCut()
		{
			_internalFx.SetActive(true);
			_mash.SetActive(true);
			_isEffect = true;
		}

		private void HideEffect(OpenCloseController openCloseController)
		{
			if(_isEffect)
			{
				_mash.SetActive(false);
				_internalFx.SetActive(false);
				_isEffect = false;
				StopAllCoroutines();
			}
		}

		private IEnumerator OwenEffect()
		{
			// Uses the delay set by CheckForDestroyNow, which runs just before this coroutine
			// starts.
			yield return new WaitForSeconds(_delay);
			_slot.Consume();
			StartCoroutine(InternalFx());
		}
		private IEnumerator InternalFx()
		{
			yield return new WaitForSeconds(_fxDelay);
			_internalFx.SetActive(false);
			_mash.SetActive(false);
		}

		public void OnSlotRejected(MovableObject otherObject, SlotDropDetector slot)
		{
		}

		public void OnForceAccept(MovableObject otherObject, SlotDropDetector slot)
		{
		}

		void CheckForDestroyNow()
		{
			// The delay defaults to _fxDelay, so with 2 the item is consumed after 2 seconds; it
			// drops to zero when the item has neither state changes nor a MovableObject
			// interaction keyed by this object's name, or when the item's container already shows
			// the target state of one of its changes.
			_delay = _fxDelay;
			var changes = _slot.AttachedMovableObject.GetStateChangesWith(name);
			var interactionResult = _slot.AttachedMovableObject.GetInteractionWith(name);
			if (changes.Count == 0 && interactionResult.Interaction != Config.InteractionType.MovableObject) _delay = 0;
			else
			{
				var container = _slot.AttachedMovableObject.GetComponentInChildren<StatesContainers.StatesContainer>();
				foreach (var item in changes)
				{
					if (container.CurrentState == item.To) _delay = 0;
				}
			}
				


		}
	}
}
