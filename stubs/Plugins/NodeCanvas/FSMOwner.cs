// Stands in for NodeCanvas (ParadoxNotion): the state machine owner, which keeps the events it is sent and its blackboard.
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.StateMachines
{
    public class FSMOwner : MonoBehaviour
    {
        private readonly BlackboardSource _blackboard = new BlackboardSource();

        /// <summary>The events sent, in order, with their values. The graph that would act on them is a scene asset.</summary>
        public readonly List<KeyValuePair<string, object>> SentEvents = new List<KeyValuePair<string, object>>();

        public BlackboardSource blackboard
        {
            get { return _blackboard; }
        }

        /// <summary>The graph asset sets the state; here the scene builder or a test does.</summary>
        public string currentStateName { get; set; }

        public void SendEvent(string eventName)
        {
            SendEvent(eventName, null);
        }

        public void SendEvent(string eventName, object value)
        {
            SentEvents.Add(new KeyValuePair<string, object>(eventName, value));
            Debug.Log("FSM " + name + ": " + eventName + (value != null ? " (" + value + ")" : ""));
        }
    }
}
