/*
 * A hint that is satisfied once required instruments have been used on required objects. Setting
 * Owner subscribes, once, to InteractionComplete on each movable object listed in
 * RequiredInstruments, so any completed interaction can satisfy the hint through OnSatisfied.
 * IsSatisfied also checks the owner's position in the transform hierarchy directly. For hints
 * whose Id contains "Dig", it also checks the state of every heap under HintManager.StaticRoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Manipulation.Controllers;
using UnityDI;

namespace DRARITEC.Crafties.UI
{
    public class UseRequiredInstrumentHintData : RandomHintData
    {
        /// <summary>
        /// Instruments already subscribed to. When this list is non-empty, later Owner assignments
        /// skip subscribing again.
        /// </summary>
        private readonly List<MovableObject> _instruments = new List<MovableObject>();

        public UseRequiredInstrumentHintData(RandomHintData hintData) : base(hintData)
        {
        }

        public UseRequiredInstrumentHintData()
        {
        }
        public override bool IsSatisfied
        {
            get
            {
                // Example: if Owner's parent is "Table" under "Room" and RequiredObjects holds
                // "Room", the upward walk finds it and the hint counts as satisfied.
                if (Owner != null && Owner.transform.parent != null)
                {
                    foreach (var str in RequiredObjects)
                    {
                        if (CheckNameMatchUpwards(Owner.transform.parent, str))
                        {
                            return true;
                        }
                    }
                }
                if (Id.Contains("Dig"))
                {
                    var heaps = HintManager.StaticRoot.GetComponentsInChildren<HeapController>();
                    // Example: with three heaps and none Empty, the count is 0 and the hint is
                    // satisfied. With no heaps at all the count is also 0, so it is satisfied too.
                    var emptyHeaps = heaps.Count(heap => heap.HeapState == HeapState.Empty);
                    if (emptyHeaps == 0)
                    {
                        return true;
                    }
                }
                return base.IsSatisfied;
            }
            set { base.IsSatisfied = value; }
        }

        public override CharacterMovableObject Owner
        {
            get { return base.Owner; }
            set
            {
                base.Owner = value;

                if (HintManager.MovableObjects == null)
                {
                    return;
                }

                // Without instrument names there is nothing to subscribe to, so the owner change
                // ends here.
                if (RequiredInstruments.Count == 0)
                {
                    return;
                }

                if (_instruments.Count == 0)
                {
                    // Instruments are matched by exact GameObject name.
                    var instruments = HintManager.MovableObjects.Where(mo => mo != null && RequiredInstruments.Contains(mo.name));

                    foreach (var instrument in instruments)
                    {
                        if (instrument != null)
                        {
                            instrument.InteractionComplete += InteractionComplete;
                        }
                        _instruments.Add(instrument);
                    }
                }
            }
        }

        /// <summary>
        /// Compares obj itself first, then each ancestor in turn up to the root.
        /// </summary>
        private bool CheckNameMatchUpwards(UnityEngine.Transform obj, string name)
        {
            if (obj.name == name)
            {
                return true;
            }

            if (obj.parent == null)
            {
                return false;
            }

            return CheckNameMatchUpwards(obj.parent, name);
        }

        private bool CheckNameMatchDownwards(UnityEngine.Transform obj, string name)
        {
            // Transform.Find matches a direct child by name, or follows a slash-separated path. It
            // does not search deeper descendants by plain name.
            var child = obj.Find(name);
            return child != null;
        }

        private void InteractionComplete(InteractiveObject otherObject)
        {
            // This hint counts as satisfied on any completed instrument interaction, whatever the
            // target object.
            if (Id == "GUI_Hints_Saw")
            {
                OnSatisfied();
                return;
            }

            foreach (var str in RequiredObjects)
            {
                // The target counts if it, one of its ancestors, or a child found by Find carries
                // a required name.
                if (CheckNameMatchUpwards(otherObject.transform, str) ||
                    CheckNameMatchDownwards(otherObject.transform, str))
                {
                    OnSatisfied();
                    return;
                }
            }
        }
    }
}
