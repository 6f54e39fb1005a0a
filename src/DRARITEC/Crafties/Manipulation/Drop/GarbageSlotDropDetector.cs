/*
 * Has two paths. If accepting is enabled and the dropped item has StatesContainers of the
 * _acceptingContainers type holding a state, they are cleared and FakeAccept is returned, so the
 * item is never attached. Otherwise the base slot logic runs, and any item that ends up attached
 * is destroyed in OnAttached. Both paths raise OnGarbageSlotAcceptCallback.
 */
using System;
using System.Linq;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Drop
{
    /// <summary>
    /// A trash can: garbage it accepts is destroyed; a container of the accepted kind that holds
    /// something is emptied and stays with the player.
    /// </summary>
    public class GarbageSlotDropDetector : SlotDropDetector
    {
        [SerializeField]
        private StatesContainerType _acceptingContainers;

        public event Action OnGarbageSlotAcceptCallback;

        public StatesContainerType AcceptingContainers
        {
            get { return _acceptingContainers; }
        }

        public override SlotAcceptResult Accept(MovableObject otherObject, out Vector3 resultPos, AcceptInfo info)
        {
            // Only containers holding something count, so an empty container of the right type
            // falls through to the base Accept and may be destroyed as garbage.
            var containers = otherObject.GetComponentsInChildren<StatesContainer>()
                .Where(c => c.ContainerType == _acceptingContainers && c.IsAnyState).ToArray();
            if (!AcceptEnabled || containers.Length == 0)
            {
                return base.Accept(otherObject, out resultPos, info);
            }

            foreach (var container in containers)
            {
                container.ClearState();
            }
            // The emptied item keeps its own position because it is not taken into the slot.
            resultPos = otherObject.transform.position;
            if (OnGarbageSlotAcceptCallback != null) OnGarbageSlotAcceptCallback();
            OnAccepted(otherObject);
            return SlotAcceptResult.FakeAccept;
        }

        protected override void OnAttached(MovableObject otherObject)
        {
            DestroyAttachedObject();
            if (OnGarbageSlotAcceptCallback != null) OnGarbageSlotAcceptCallback();
        }
    }
}
