/*
 * Relays drags over this object's colliders to listeners. OnDragOver and OnDragAway each raise
 * their matching event with the dragged MovableObject, and do nothing when no handler is
 * subscribed.
 */
using System;
using DRARITEC.Crafties.Manipulation.Controllers;

namespace DRARITEC.Crafties.Manipulation.Drag
{
    /// <summary>
    /// Passes the drags over its colliders on to whoever listens.
    /// </summary>
    public class DragDetector : InteractiveObject, IDragDetector
    {
        public event Action<MovableObject> DragOverEvent;
        public event Action<MovableObject> DragAwayEvent;

        public void OnDragOver(MovableObject movableObject)
        {
            if (DragOverEvent != null) DragOverEvent(movableObject);
        }

        public void OnDragAway(MovableObject movableObject)
        {
            if (DragAwayEvent != null) DragAwayEvent(movableObject);
        }
    }
}
