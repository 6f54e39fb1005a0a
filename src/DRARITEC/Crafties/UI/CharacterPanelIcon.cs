/*
 * A draggable panel icon stands for one character object, which is parked off-screen under a
 * shared helper object. Init sets the portrait, parks the object with physics off and fills the
 * hand and head slot previews. Dragging a locked icon opens the purchase flow instead. Dragging an
 * unlocked icon over the main camera while the UI state machine is in "Playing" hands the object
 * to the gesture controller and records it in the current scene. The popup is then notified and
 * the icon is destroyed. If that later drop finds no target, the object goes back into the panel.
 */
using System;
using System.Linq;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Statistics;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.UI;
using NodeCanvas.StateMachines;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.UI
{
	public class CharacterPanelIcon : UIDragDropItem
	{
		[Dependency("UiFsm")]
		public FSMOwner UiFsm { protected get; set; }

		[Dependency] public GestureController GestureController { private get; set; }
		[Dependency] public ObjectIndexer ObjectIndexer { private get; set; }
		[Dependency] public SceneController SceneController { private get; set; }
		[Dependency] public AnimatedZoomHelper ZoomHelper { private get; set; }
		[Dependency] public StatsCollector Stats { private get; set; }
		[Dependency] public UIController UiController { private get; set; }

		[SerializeField] private GameObject _character;

		[SerializeField] private CharacterSlotView _characterSlotLeftHand;
		[SerializeField] private CharacterSlotView _characterSlotRightHand;
		[SerializeField] private CharacterSlotView _characterSlotHead;

		private bool _iconMovedToGame = false;

		private MovableObject _movableObject;

		public MovableObject MovableObject
		{
			get { return _movableObject; }
		}

		private CharacterPanelPopup _characterPanelPopup;

		private float _offScreenPositionX;

		private bool _isLocked = true;

		public delegate void OnIconMoved(CharacterPanelIcon icon);

		public event OnIconMoved OnIconMovedCallback;

		#region Lifecycle

		protected void Awake()
		{
			// Dependencies are injected here, and this must happen before ZoomHelper is used on
			// the next lines.
			SceneObject.Builder.BuildUp(this);
			ZoomHelper.ZoomInStartedCallback += OnObjectZoomIn;
			ZoomHelper.ZoomOutFinishedCallback += OnObjectZoomOut;
		}

		private void OnOnShowedPurchasePopup()
		{
			if (mTouch != null)
			{
				mTouch = null;
				OnDragEnd();
			}
		}

		private void OnDestroy()
		{
			ZoomHelper.ZoomInStartedCallback -= OnObjectZoomIn;
			ZoomHelper.ZoomOutFinishedCallback -= OnObjectZoomOut;
		}

		#endregion

		#region Implementation

		public void Init(MovableObject movableObject, GameObject helper, float offScreen,
			CharacterPanelPopup characterPanelPopup)
		{
			_characterPanelPopup = characterPanelPopup;
			// The portrait sprite name comes from the object name, for example "CHA_Fox" becomes
			// "GUI_CharPortraits_Fox".
			_character.GetComponent<UISprite>().SetSprite(movableObject.name.Replace("CHA_", "GUI_CharPortraits_"));
			movableObject.transform.parent = helper.transform;
			movableObject.EnablePhysics(false);
			_offScreenPositionX = offScreen;
			// Each icon receives its own x offset from the popup, so parked characters do not
			// overlap.
			movableObject.transform.position = new Vector3(offScreen, 0f, 0f);
			_movableObject = movableObject;
			// Locked state is read from this icon's GameObject name. It therefore depends on which
			// prefab the popup instantiated.
			_isLocked = this.gameObject.name.Contains("CharacterPanelLockedIcon");
			InitSlots();
		}

		/// <summary>
		/// Looks for a slot detector with the given name among the object's IO controller children.
		/// The preview is hidden when there is no such slot or nothing is attached to it. Otherwise
		/// it shows the attached object.
		/// </summary>
		private void InitSlot(CharacterSlotView slotView, string slotPath)
		{
			var slot = _movableObject.GetIOControllerChildren<SlotDropDetector>()
				.FirstOrDefault(s => (s.name == slotPath));

			if (slot == null)
			{
				NGUITools.SetActive(slotView.gameObject, false);
				return;
			}

			var slotDetector = slot.GetComponent<SlotDropDetector>();
			if (slotDetector == null || slotDetector.AttachedMovableObject == null)
			{
				NGUITools.SetActive(slotView.gameObject, false);
				return;
			}

			slotView.Init(slotDetector.AttachedMovableObject);
		}

		public void OnPanelOpened(bool opened)
		{
			// An icon whose character has gone into the game keeps its current active state.
			if (!_iconMovedToGame)
            {
				NGUITools.SetActive(this.gameObject, opened);
            }
				
		}

		public void Purchase()
		{
			UiFsm.SendEvent("OnLaunchPurchaseCharacter", MovableObject.name);
		}

		#endregion

		#region Event handlers

		protected override void StartDragging()
		{
			// The drag only starts when exactly one input source is active, so multi-touch does
			// not begin a drag or a purchase.
			if (UICamera.CountInputSources() != 1)
			{
				return;
			}

			if (_isLocked)
			{
				UiFsm.SendEvent("OnLaunchPurchaseCharacter", MovableObject.name);
			}
			else
			{
				base.StartDragging();
			}
		}

		private void OnObjectZoomIn(MovableObject movableObject)
		{
			interactable = false;
		}

		private void OnObjectZoomOut(MovableObject movableObject)
		{
			interactable = true;
		}

		protected override void OnDragDropStart()
		{
			base.OnDragDropStart();
			Sound.CharSelect.Play();
		}

		protected override void OnDragDropRelease(GameObject surface)
		{
			// After the hand-off, the base release is skipped so NGUI does not drop the icon back
			// into the grid.
			if (!_iconMovedToGame)
			{
				base.OnDragDropRelease(surface);
			}
		}

		protected override void OnDragDropMove(Vector2 delta)
		{
			base.OnDragDropMove(delta);

			// The flag is set inside this block, so later move events do not repeat the hand-off.
			// The object is passed on before the scene is recorded and before the callback runs,
			// so the popup's saved order no longer contains this icon.
			if (!this._iconMovedToGame && UICamera.hoveredObject.name == "Main Camera" && UiFsm.currentStateName == "Playing")
			{
				NGUITools.SetActive(_character, false);
				GestureController.TransmitMovableObjectFromNGUI(_movableObject);
				_movableObject.OnDragFinishedCallback += OnMovableObjectDragFinished;
				_iconMovedToGame = true;
				Stats.CharPanel(GestureController.GetManipulator().MovableObjectSelected as CharacterMovableObject, false);
				ObjectIndexer.PanelState.Characters[_movableObject.name] = SceneController.CurrentScene;
				ObjectIndexer.PanelState.OnCharacterSceneChanged(_movableObject.name);

				if (OnIconMovedCallback != null)
				{
					OnIconMovedCallback(this);
				}

				NGUITools.Destroy(this.gameObject);
			}
		}

		#endregion

		private void InitSlots()
		{
			if (_characterSlotLeftHand != null)
			{
				InitSlot(_characterSlotLeftHand, "LeftHand");
			}

			if (_characterSlotRightHand != null)
			{
				InitSlot(_characterSlotRightHand, "RightHand");
			}

			if (_characterSlotHead != null)
			{
				InitSlot(_characterSlotHead, "Head");
			}
		}

		/// <summary>
		/// Unsubscribes first, so this runs once per hand-off. A NotFound drop returns the object
		/// to the popup and parks it back at its offset. The reference is cleared in every case.
		/// </summary>
		protected void OnMovableObjectDragFinished(MovableObject movableObject, DropInfo dropInfo)
		{
			_movableObject.OnDragFinishedCallback -= OnMovableObjectDragFinished;

			if (dropInfo.Type == DropType.NotFound)
			{
				_characterPanelPopup.TryToTransmitMovableObjectFromGame(GestureController.GetManipulator()
					.MovableObjectSelected);
				_iconMovedToGame = false;
				_movableObject.transform.position = new Vector3(_offScreenPositionX, 0f, 0f);
				Sound.CharPushToPanel.Play();
			}

			_movableObject = null;
		}
	}
}
