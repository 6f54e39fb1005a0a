/*
 * Stores a list of named local poses and applies the matching one when the MovableObject on the
 * same object is placed under a drop detector. Lookups first try an exact key of the slot's owning
 * MovableObject name plus slot name, then fall back to the bare slot name. Without a match,
 * placement resets local position, rotation and scale. In edit mode Awake returns early, so the
 * placement callback is only hooked up while playing.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drag;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Tap;
using DRARITEC.Unity.Extensions;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Handles
{
    [ExecuteInEditMode]
    public class HandleProvider : SceneObject
    {
        private MovableObject _movableObject;

        [SerializeField]
        private List<Handle> _handles = new List<Handle>();

        public override void Awake()
        {
            if (Application.isEditor && !Application.isPlaying)
            {
                return;
            }

            base.Awake();

            _movableObject = GetComponent<MovableObject>();

            // OnPlaced runs after each placement through this callback, so handles are applied
            // without the caller knowing about this component.
            _movableObject.OnPlacedCallback += OnPlaced;
        }

        private MiniTransform GetHandle(Transform t)
        {
            var handle = GetExactHandle(t);
            if (handle != null)
            {
                return handle;
            }

            return GetUnifiedHandle(t);
        }

        private MiniTransform GetUnifiedHandle(Transform t)
        {
            var handle = _handles.FirstOrDefault(h => h.SlotName == t.name);

            if (handle != null)
            {
                return handle.SlotTransform;
            }

            return null;
        }

        private MiniTransform GetExactHandle(Transform t)
        {
            // For a slot "Hand" whose nearest MovableObject up the hierarchy is "Bear", the exact
            // key is "Bear/Hand".
            var handleName = GetHandleName(t, true);
            var handle = _handles.FirstOrDefault(h => h.SlotName == handleName);

            if (handle != null)
            {
                return handle.SlotTransform;
            }

            return null;
        }

        private string GetHandleName(Transform t, bool exact)
        {
            if (exact)
            {
                // GetComponentInParent also checks t itself, so a slot that is itself a
                // MovableObject uses its own name.
                var slotMovable = t != null ? t.GetComponentInParent<MovableObject>() : null;
                if (slotMovable != null)
                {
                    return slotMovable.name + "/" + t.name;
                }

                // "NOT SET" is returned when no key can be built, so a handle matches only if one
                // is stored under that literal name.
                return "NOT SET";
            }

            return t == null ? "NOT SET" : t.name;
        }

        /// <summary>
        /// When a handle matches, this moves the movable right away by writing the stored local
        /// pose onto it, and then returns its resulting world position; otherwise it returns the
        /// slot's position.
        /// </summary>
        public Vector3 CheckSlotForHandle(SlotDropDetector slot)
        {
            var handle = GetHandle(slot.transform);
            if (handle != null)
            {
                handle.Extract(_movableObject.transform);
                return _movableObject.transform.position;
            }

            return slot.transform.position;
        }

        public void OnPlaced(MovableObject movable)
        {
            if (transform.parent != null && transform.parent.GetComponent<IDropDetector>() != null)
            {
                var handle = GetHandle(transform.parent);
                if (handle != null)
                {
                    handle.Extract(transform);
                }
                else
                {
                    transform.localPosition = Vector3.zero;
                    // Props-layer objects first get a world rotation with only the z angle kept,
                    // then have their local z angle set to 0; other objects get the identity local
                    // rotation.
                    if (movable.gameObject.layer == Layers.Props.LayerIndex)
                    {
                        transform.eulerAngles = new Vector3(0f, 0f, transform.eulerAngles.z);
                        transform.localEulerAngles = transform.localEulerAngles.SetZ(0);
                    }
                    else
                    {
                        transform.localRotation = Quaternion.identity;
                    }

                    transform.localScale = Vector3.one;
                }
            }
            else
            {
                // Outside a drop detector only rotation and scale are reset, and the position set
                // by the drop is kept.
                transform.localRotation = Quaternion.identity;
                transform.localScale = Vector3.one;
            }
        }
    }
}
