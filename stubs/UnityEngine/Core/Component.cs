// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour with coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject._transform; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public new string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public bool CompareTag(string tag)
        {
            return _gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return _gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>()
        {
            return _gameObject.GetComponentsInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            _gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            _gameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            _gameObject.SendMessage(methodName, options);
        }
    }

    public partial class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                var wasActive = isActiveAndEnabled;
                _enabled = value;
                Engine.EnabledChanged(this, wasActive);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && !_destroyed && _gameObject != null && _gameObject.activeInHierarchy; }
        }

        internal virtual void OnEngineEnable()
        {
        }

        internal virtual void OnEngineDisable()
        {
        }

        internal virtual void EngineUpdate()
        {
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal MonoBehaviour _owner;
        internal object _waitFor;
        internal float _resumeAt;
        internal int _frame;
        internal bool _done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal readonly List<Engine.Invocation> _invokes = new List<Engine.Invocation>();
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in _coroutines.ToArray())
            {
                if (c._stack.Count > 0 && ReferenceEquals(c._stack.ToArray()[c._stack.Count - 1], routine)) Engine.StopCoroutine(c);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var c in _coroutines.ToArray()) Engine.StopCoroutine(c);
        }

        /// <summary>
        /// When the call comes due, a name with no matching method is skipped silently. Unity logs
        /// an error that the method couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            _invokes.Add(new Engine.Invocation(methodName, Time.time + time));
        }
    }
}
