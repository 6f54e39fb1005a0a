/*
 * Sends analytics events to two injected senders, one for each dependency key. Init builds the
 * sender list and initialises each sender. On the first run, tracked through a PlayerPrefs key, it
 * sends a registration, and then it sends a login. Each public event method builds a name/value
 * dictionary and goes through SendEvent, which runs Init first if needed. The scene from
 * SceneStart and the character from EditorCharacterSelected are stored and added to later events.
 * StartPurchase records a start time that DenyPurchase and SuccessPurchase reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using GVClient.IAP;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using DRARITEC.Crafties.CharEditor;

namespace DRARITEC.Crafties.Statistics
{
	public class StatsCollector
	{
		[Dependency("IxroLix")]
		public IStatSender IxroLixSender { private get; set; }
		
		[Dependency("GoogleAnalytics")]
		public IStatSender GaStatSender { private get; set; }
		
		private const string FirstRunKey = "first_run";
		
		/// <summary>
		/// True until the key exists. Assigning either true or false stores the key and saves
		/// PlayerPrefs, so after any assignment this reads false on every later launch.
		/// </summary>
		public bool FirstRun
		{
			get { return !PlayerPrefs.HasKey(FirstRunKey); }
			set
			{
				PlayerPrefs.SetInt(FirstRunKey, 1);
				PlayerPrefs.Save();
			}
		}

		private string _scene;
		private string _editorCharacter;
		private List<IStatSender> _senders;
		private DateTime _purchaseStartTime;
		private bool _inited;

		#region Lifecycle
		
		public void Init()
		{
			// The guard stops a second call from adding the senders again and from resending
			// login.
			if (_inited) return;
			_senders = new List<IStatSender>();
			_senders.Add(IxroLixSender);
			_senders.Add(GaStatSender);
			_senders.ForEach(s => s.Init());
			_inited = true;

			// Registration is sent before the key is written, so it goes out once per install,
			// while login goes out on every Init.
			if (FirstRun)
			{
				_senders.ForEach(s => s.SendRegistration());
				FirstRun = true;
			}
			_senders.ForEach(s => s.SendLogin());
		}

		/// <summary>
		/// Requires Init to have run, because the sender list is only created there.
		/// </summary>
		public void Dispose()
		{
			_senders.ForEach(s => s.Dispose());
		}
		
		#endregion
		
		#region UI
		
		public void ButtonPush(string button)
		{
			SendEvent("BUTTON_PUSH", Category.UI, new Dictionary<string, object>
			{
				{"button", button},
				{"scene", _scene}
			});
		}
		
		#endregion

		#region Scene

		public void SceneStart(string scene)
		{
			// Senders receive SceneStart before _scene changes, so the stored scene switches only
			// after they have been told.
			if (!_inited) Init();
			_senders.ForEach(s => s.SceneStart(scene));
			_scene = scene;
		}

		#endregion

		#region Movables

		public void SendHintDesireSatisfactionEvent(string hint)
		{
			SendEvent("HINT_DESIRE_SATISFACTION", Category.Hints, new Dictionary<string, object>
			{
				{"hint", hint},
				{"scene", _scene}
			});
		}

		public void ItemTap(GameObject go)
		{
			SendEvent("ITEM_TAP", Category.Items, new Dictionary<string, object>
			{
				{"item", GetGameDesignerName(go)},
				{"scene", _scene}
			});
		}

		/// <summary>
		/// GetComponentInParent also checks the object itself. A MovableObject on the object or an
		/// ancestor wins, then a StaticObject, and otherwise the object's own name is used. For
		/// example, a child mesh under a MovableObject named "Cup" reports "Cup".
		/// </summary>
		private string GetGameDesignerName(GameObject go)
		{
			string itemName = go.name;
			var mo = go.GetComponentInParent<MovableObject>();
			var stat = go.GetComponentInParent<StaticObject>();
			if (mo != null)
			{
				itemName = mo.name;
			}
			else if (stat != null)
			{
				itemName = stat.name;
			}
			return itemName;
		}

		/// <summary>
		/// Joins the CurrentState of every StatesContainer on the object and its children with ",
		/// ", for example "Red, Full". With no containers the result is an empty string.
		/// </summary>
		private string GetAllStates(GameObject go)
		{
			return
				string.Join(", ",
				            go.GetComponentsInChildren<StatesContainer>().Select(sc => sc.CurrentState).ToArray());
		}
		
		public void ItemCraft(GameObject mo)
		{
			SendEvent("CRAFT_ITEM", Category.Items, new Dictionary<string, object>
			{
				{"item", mo.name},
				{"state", GetAllStates(mo)},
				{"scene", _scene}
			});
		}

		#endregion
		
		#region Editor

		public void EditorToolSelected(ToolType toolType)
		{
			SendEvent("EDITOR_TOOL", Category.Editor, new Dictionary<string, object>
			{
				{"tool", toolType.ToString()},
				{"character", _editorCharacter}
			});
		}

		public void EditorCharacterSelected(string character)
		{
			_editorCharacter = character;
			SendEvent("EDITOR_CHARACTER", Category.Editor, new Dictionary<string, object>
			{
				{"character", character}
			});
		}

		public void EditorTextureSelected()
		{
			SendEvent("EDITOR_TEXTURE", Category.Editor, new Dictionary<string, object>
			{
				{"character", _editorCharacter}
			});
		}

		public void EditorPhotoUsed()
		{
			SendEvent("EDITOR_PHOTO", Category.Editor, new Dictionary<string, object>
			{
				{"character", _editorCharacter}
			});
		}

		public void EditorPhotoLibUsed()
		{
			SendEvent("EDITOR_PHOTO_LIB", Category.Editor, new Dictionary<string, object>
			{
				{"character", _editorCharacter}
			});
		}

		#endregion
		
		#region Characters
		
		/// <summary>
		/// When push is true the events report the objects as in stock, and when false as out of
		/// stock. One character event is sent, then one item event for each MovableObject nested
		/// under it.
		/// </summary>
		public void CharPanel(CharacterMovableObject charMo, bool push)
		{
			string eventName = push ? "CHARACTER_IN_STOCK" : "CHARACTER_OUT_OF_STOCK";

			SendEvent(eventName, Category.Characters, new Dictionary<string, object>
			{
				{"character", charMo.name},
				{"scene", _scene}
			});

			MovableObject[] childMos = charMo.GetComponentsInChildren<MovableObject>();
			foreach (var child in childMos)
			{
				// GetComponentsInChildren includes the character itself, which is already reported
				// above.
				if (child == charMo) continue;
				string itemEvent = push ? "ITEM_IN_STOCK" : "ITEM_OUT_OF_STOCK";
				SendEvent(itemEvent, Category.Items, new Dictionary<string, object>
				{
					{"item", child.name},
					{"scene", _scene}
				});
			}
		}
		
		public void CharacterSlotUsed(SlotDropDetector slot, MovableObject mobject, string character)
		{
		}

		/// <summary>
		/// If the slot sits on a character, only hand, head and mouth slots send an event, and
		/// slots with other names send nothing. In a mouth slot, an item flagged LiquidContainer
		/// counts as a drink and carries its states as the colour. Any other item counts as eaten.
		/// For a slot that is not on a character, the event type depends on whether the dropped
		/// object is itself a character.
		/// </summary>
		public void SlotUsed(SlotDropDetector slot, MovableObject mobject)
		{
			MovableObject charMO = slot.GetComponentInParent<MovableObject>();
			bool slotIsCharArm = charMO != null && charMO is CharacterMovableObject;
			bool mobjectIsChar = mobject is CharacterMovableObject;

			Dictionary<string, object> data = new Dictionary<string, object>
			{
				{"scene", _scene}
			};
			
			if (slotIsCharArm)
			{
				data.Add("character", charMO.name);
				data.Add("item", mobject.name);

				if (slot.name == "RightHand" || slot.name == "LeftHand")
				{
					SendEvent("CHARACTER_ARM_GET_ITEM", Category.Characters, data);
					return;
				}
				if (slot.name == "Head")
				{
					SendEvent("CHARACTER_HEAD_GET_ITEM", Category.Characters, data);
					return;
				}
				if (slot.name == "Mouth")
				{
					if (mobject.ItemCurrentFlags.HasFlag(ItemType.LiquidContainer))
					{
						data.Add("color", GetAllStates(mobject.gameObject));
						SendEvent("CHARACTER_DRINK", Category.Characters, data);
						return;
					}
					SendEvent("CHARACTER_EAT", Category.Characters, data);
				}
			}
			else
			{
				data.Add("slot", GetGameDesignerName(slot.gameObject));
				data.Add(mobjectIsChar ? "character" : "item", mobject.name);
				SendEvent(mobjectIsChar ? "CHARACTER_SLOT" : "ITEM_SLOT",
				          mobjectIsChar ? Category.Characters : Category.Items, data);
			}
		}

		public void SpecialUsed(string charName, string slotName)
		{
			SendEvent("CHARACTER_USE_SPECIAL", Category.Characters, new Dictionary<string, object>
			{
				{"character", charName},
				{"slot", slotName},
				{"scene", _scene}
			});
		}

		#endregion
		
		#region InApp

		/// <summary>
		/// The price is cast to int, so the fractional part is dropped (2.99 is sent as 2). The
		/// recorded time also stamps later deny and success reports.
		/// </summary>
		public void StartPurchase(IProduct product)
		{
			_purchaseStartTime = DateTime.Now;
			SendEvent("START_PURCHASE", Category.InApp, new Dictionary<string, object>
			{
				{"product", product.Identifier},
				{"price", (int)product.Price},
				{"currency", product.Currency},
				{"purchaseStartTime", _purchaseStartTime.ToUnixTimestamp()},
				{"fromShop", true},
				{"scene", _scene}
			});
		}

		/// <summary>
		/// Reuses the start time from the last StartPurchase call. If none was made, this is the
		/// default DateTime.
		/// </summary>
		public void DenyPurchase(IProduct product)
		{
			SendEvent("DENY_PURCHASE", Category.InApp, new Dictionary<string, object>
			{
				{"product", product.Identifier},
				{"purchaseStartTime", _purchaseStartTime.ToUnixTimestamp()},
				{"scene", _scene}
			});
		}

		/// <summary>
		/// Skips SendEvent and hands the raw purchase and product to each sender, together with the
		/// stored start time.
		/// </summary>
		public void SuccessPurchase(IPurchase purchase, IProduct product)
		{
			if (!_inited) Init();
			_senders.ForEach(s => s.SendPurchase(purchase, product, _purchaseStartTime));
		}

		#endregion
		
		#region Utils

		/// <summary>
		/// The same dictionary instance is passed to every sender in turn.
		/// </summary>
		private void SendEvent(string eventName, Category category, IDictionary<string, object> data)
		{
			if (!_inited) Init();
			_senders.ForEach(s => s.SendEvent(eventName, category, data));
		}

		#endregion
	}
}
