// Stands in for the IxroLix analytics server: keeps and prints each event it is given.
using System.Collections.Generic;
using UnityEngine;

namespace IxroLix
{
    internal class IxroLixImpl : IIxroLixImpl
    {
        private readonly List<string> _events = new List<string>();

        private string _userId;

        private string _sessionId;

        public void Init(string appAlias, string appVersion, string secret)
        {
            Debug.Log("IxroLix init: " + appAlias + " " + appVersion);
        }

        public void SetUserId(string userId)
        {
            _userId = userId;
        }

        public void SetSessionId(string sessionId)
        {
            _sessionId = sessionId;
        }

        public void AddEvent(string eventType, int expLevel, IDictionary<string, object> data)
        {
            var line = eventType + " " + expLevel + " " + data.ToJson();
            _events.Add(line);
            Debug.Log("IxroLix event: " + line);
        }

        public void Flush()
        {
            Debug.Log("IxroLix flush: " + _events.Count + " events kept, no network");
        }

        public void OnPause()
        {
        }

        public void OnResume()
        {
        }

        public void OnDestroy()
        {
        }
    }
}
