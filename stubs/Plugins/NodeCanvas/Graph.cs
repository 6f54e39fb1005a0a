// Stands in for NodeCanvas (ParadoxNotion): the graph base, for its global events.
using NodeCanvas.StateMachines;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class Graph
    {
        public static void SendGlobalEvent(string eventName, object value)
        {
            foreach (var owner in Object.FindObjectsOfType<FSMOwner>())
            {
                owner.SendEvent(eventName, value);
            }
        }
    }
}
