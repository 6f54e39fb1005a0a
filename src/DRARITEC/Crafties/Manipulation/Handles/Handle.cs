/*
 * Serializable pair of a slot name and the local pose to use in that slot.
 */
using System;

namespace DRARITEC.Crafties.Manipulation.Handles
{
    [Serializable]
    public class Handle
    {
        public string SlotName;

        public MiniTransform SlotTransform;
    }
}
