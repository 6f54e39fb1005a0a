// Stands in for the IxroLix analytics SDK: the scene component that takes the game's events and hands them to the implementation.
using System.Collections.Generic;
using UnityEngine;

namespace IxroLix
{
    public abstract class IxroLixMain : MonoBehaviour
    {
        private IIxroLixImpl _impl;

        /// <summary>Calls Init with the app's identity.</summary>
        protected abstract void SetupIdentity();

        public void Awake()
        {
            SetupIdentity();
        }

        public void Init(string appAlias, string appVersion, string secret)
        {
            _impl = new IxroLixImpl();
            _impl.Init(appAlias, appVersion, secret);
        }

        public void AddEventLogin()
        {
            AddEvent("LOGIN", new Dictionary<string, object>());
        }

        public void AddEvent(string eventType, IDictionary<string, object> data)
        {
            // The game keeps no experience level.
            _impl.AddEvent(eventType, 0, data);
        }

        public void Flush()
        {
            _impl.Flush();
        }

        public void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                _impl.OnPause();
            }
            else
            {
                _impl.OnResume();
            }
        }

        public void OnDestroy()
        {
            _impl.OnDestroy();
        }
    }
}
