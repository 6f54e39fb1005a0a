/*
 * Builds the shared scene for the character and hint tests. Load boots the engine, registers the
 * location with Dress as the per-item callback and switches to it. Animator, Slot and Give then
 * let a test reach an item's animator, add drop slots and hand items to slots directly.
 */
using System.Linq;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drag;
using DRARITEC.Crafties.Manipulation.Drop;
using UnityEngine;

namespace Tests.Crafties.Characters
{
    /// <summary>
    /// LOC_Kitchen with its items, each also a prefab. Every item has an Animator under Model; a character
    /// has the animation controller its name calls for, a mouth that takes food and, with the
    /// CharacterAnimationController, two hands with their drag detectors.
    /// </summary>
    internal static class Cast
    {
        public static void Load(params (string Item, Vector3 Position)[] items)
        {
            Scene.Boot();
            // Prefab names are de-duplicated, while each placement gets its own id from its index.
            // For example, ("Carrot", "Log") become instances "g0" and "g1".
            var names = items.Select(i => i.Item).Distinct().ToArray();
            Scene.Location("LOC_Kitchen", names, Dress, items.Select((i, n) => (i.Item, "g" + n, i.Position)).ToArray());
            Scene.SwitchTo("LOC_Kitchen");
        }

        public static void Dress(MovableObject item)
        {
            Scene.Child("Model", item.gameObject).AddComponent<Animator>();
            if (!(item is CharacterMovableObject))
            {
                return;
            }
            HandLessCharAnimationController controller;
            if (item.name == "CHA_Aglaia")
            {
                controller = item.gameObject.AddComponent<AglaiaAnimationController>();
            }
            else if (item.name == "CHA_Catohare")
            {
                controller = item.gameObject.AddComponent<CatoHareCharAnimationController>();
            }
            else
            {
                controller = item.gameObject.AddComponent<CharacterAnimationController>();
                foreach (var hand in new[] { "Left", "Right" })
                {
                    // For "Left" this yields the fields "_leftHand" and "_leftHandDragDetector",
                    // and the hand slot accepts CanBePlacedToHand items.
                    var field = "_" + hand.ToLower() + "Hand";
                    TestUtils.Set(controller, field, Slot<SlotDropDetector>(hand + "Hand", item.gameObject, ItemType.CanBePlacedToHand));
                    TestUtils.Set(controller, field + "DragDetector", Scene.Child(hand + "HandDrag", item.gameObject).AddComponent<DragDetector>());
                }
            }
            TestUtils.Set(controller, "_mouth", Slot<MouthSlotDropDetector>("Mouth", item.gameObject, ItemType.Food));
        }

        public static Animator Animator(string name)
        {
            // Dress adds no Animator on the item itself, so the first one found is the one under
            // Model.
            return Scene.Find<MovableObject>(name).GetComponentInChildren<Animator>();
        }

        public static T Slot<T>(string name, GameObject owner, ItemType accepted) where T : SlotDropDetector
        {
            var slot = Scene.Child(name, owner).AddComponent<T>();
            slot.AcceptedFlags = accepted;
            return slot;
        }

        public static SlotAcceptResult Give(SlotDropDetector slot, MovableObject item)
        {
            // The item goes straight through the slot's Accept with AcceptType.CodeAccept, with no
            // drag involved. The drop position Accept returns is discarded.
            Vector3 position;
            return slot.Accept(item, out position, new AcceptInfo { AcceptType = AcceptType.CodeAccept });
        }
    }
}
