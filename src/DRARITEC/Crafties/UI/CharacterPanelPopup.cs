/*
 * Builds the character panel's icon grid from ObjectIndexer.PanelState.Characters, which maps a
 * character name to the scene it is in. Show rebuilds every icon and skips characters recorded in
 * the current scene. On first use it seeds the map from CharsInfo. Static fields remember the icon
 * order for a scene, so reopening in that scene keeps the order. A successful purchase triggers a
 * coroutine that swaps matching icons for unlocked ones, and Close is blocked while it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.InApp;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.State;
using NodeCanvas.StateMachines;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.UI
{
	public class CharacterPanelPopup : Popup
	{
		[SerializeField] private UIScrollView _scrollView;
		[SerializeField] private GameObject _characterIconPrefab;
		[SerializeField] private GameObject _characterLockedIconPrefab;
		[SerializeField] private GameObject _unlockCharFX;

		private CharacterPanelTweener _tweener;
		private UIGrid _grid;
		private GameObject _helper;
		/// <summary>
		/// AddObject subtracts 1000 before each use, so the first icon parks its character at x =
		/// -6000 and the second at -7000.
		/// </summary>
		private float _currentOffset = -5000f;

		private bool _canClosePanel = true;

		[Dependency] public SceneController SceneController { private get; set; }
		[Dependency] public ObjectIndexer ObjectIndexer { private get; set; }
		[Dependency] public InAppPurchaseManager InAppManager { private get; set; }

		#region Lifecycle

		public override void Awake()
		{
			base.Awake();
			_tweener = GetComponent<CharacterPanelTweener>();
			_grid = _scrollView.GetComponentInChildren<UIGrid>();
			_helper = new GameObject("CharacterPanelPopup_Helper");
			InAppManager.OnPurchaseSuccess += OnPurchaseSuccess;
		}

		public override void Show()
		{
			base.Show();
			var oldSorting = _grid.sorting; 
			// Sorting is off during the rebuild so that Reposition keeps insertion order. The old
			// sorting is restored at the end.
			_grid.sorting = UIGrid.Sorting.None;
			var firstTime = ObjectIndexer.PanelState.Characters.Count == 0;
			foreach (var oldIcon in _grid.GetComponentsInChildren<CharacterPanelIcon>(true))
			{
				NGUITools.Destroy(oldIcon.gameObject);
			}

			IEnumerable<string> panelChars = null;
			if (firstTime)
			{
				foreach (CharInfo charInfo in ObjectIndexer.CharsInfo)
				{
					ObjectIndexer.PanelState.Characters.Add(charInfo.Name, charInfo.OriginalScene);
				}
			}
			else
			{
				// The saved order is used only if it was saved in the current scene. Otherwise the
				// dictionary's key order is used.
				if (TempOrder != null && TempOrderScene == SceneController.CurrentScene)
				{
					panelChars = TempOrder;
				}
			}

			if (panelChars == null)
			{
				panelChars = ObjectIndexer.PanelState.Characters.Keys;
			}

			foreach (var charName in panelChars)
			{
				if (ObjectIndexer.PanelState.Characters[charName] != SceneController.CurrentScene)
				{
					// First throws if no character object has this name, so every listed name must
					// exist in AllCharacters.
					var mo = ObjectIndexer.AllCharacters.First(m => m.name == charName);
					AddObject(mo, Vector3.zero);
				}
			}

			SaveTempOrder();

			_grid.Reposition();
			_scrollView.ResetPosition();
			_grid.sorting = oldSorting;
		}

		public void OnDestroy()
		{
			InAppManager.OnPurchaseSuccess -= OnPurchaseSuccess;
		}

		public void Close()
		{
			// Closes only when the panel is open and no unlock coroutine is running.
			if (_canClosePanel && _tweener.PanelState == PanelTweenState.Open)
			{
				_tweener.ToggleState();
			}
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Objects without character info are rejected and false is returned. A character gets an
		/// icon at the last touch point and is recorded under the "LOC_Panel" scene value.
		/// </summary>
		public bool TryToTransmitMovableObjectFromGame(MovableObject movableObject)
		{
			CharInfo charInfo = ObjectIndexer.GetCharacterInfo(movableObject.name);
			if (charInfo != null)
			{
				AddObject(movableObject, UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition));
				string panelScene = "LOC_Panel";
				ObjectIndexer.PanelState.Characters[movableObject.name] = panelScene;
				ObjectIndexer.PanelState.OnCharacterSceneChanged(movableObject.name);
				SaveTempOrder();
				_grid.Reposition();
				return true;
			}
			return false;
		}

		/// <summary>
		/// These fields are static, so the saved order outlives any single popup instance.
		/// </summary>
		private static string TempOrderScene;
		private static List<string> TempOrder = null;

		private void AddObject(MovableObject movableObject, Vector3 pos)
		{
			GameObject characterIcon = NGUITools.AddChild(_grid.gameObject,
				InAppManager.IsPurchased(movableObject.name) ? _characterIconPrefab : _characterLockedIconPrefab);
			characterIcon.transform.position = pos;

			_currentOffset -= 1000f;
			CharacterPanelIcon icon = characterIcon.GetComponent<CharacterPanelIcon>();
			
			icon.Init(movableObject, _helper, _currentOffset, this);
			icon.OnIconMovedCallback += OnIconMoved;
		}

		private void OnIconMoved(CharacterPanelIcon movedIcon)
		{
			SaveTempOrder();
			_grid.Reposition();
			_scrollView.RestrictWithinBounds(false);
		}

		/// <summary>
		/// Reads the grid's child order. Every child must carry a CharacterPanelIcon with its
		/// MovableObject set.
		/// </summary>
		private void SaveTempOrder()
		{
			TempOrder = new List<string>();
			var menuItems = _grid.GetChildList();
			foreach (var item in menuItems)
			{
				TempOrder.Add(item.GetComponent<CharacterPanelIcon>().MovableObject.name);
			}
			TempOrderScene = SceneController.CurrentScene;
		}

		private void OnPurchaseSuccess(string[] objects, bool withEffect)
		{
			StartCoroutine(UnlockCharacter(objects, withEffect));
		}

		/// <summary>
		/// The icon array is taken once, so icons created during the loop are not revisited. With
		/// the effect on, each matching icon waits 0.2 seconds. Each match is then rebuilt with
		/// AddObject at the same position, which picks the unlocked prefab once purchased, and the
		/// old icon is destroyed.
		/// </summary>
		public IEnumerator UnlockCharacter(string[] purchaseObjects, bool withEffect)
		{
			_canClosePanel = false;
			if (purchaseObjects != null)
			{
				CharacterPanelIcon[] childs = _grid.GetComponentsInChildren<CharacterPanelIcon>();

				foreach (string purchaseObject in purchaseObjects)
				{
					foreach (CharacterPanelIcon child in childs)
					{
						if (child.MovableObject.name.Equals(purchaseObject))
						{
							if (withEffect)
							{
								NGUITools.AddChild(child.gameObject, _unlockCharFX);
								yield return new WaitForSeconds(0.2f);
							}

							AddObject(child.MovableObject, child.transform.position);
							Destroy(child.gameObject);
						}

					}
				}
			}

			_canClosePanel = true;
		}

		#endregion
	}
}
