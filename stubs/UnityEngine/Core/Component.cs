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

        public Component GetComponent(Type type)
        {
            return _gameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return _gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return _gameObject.GetComponents(type);
        }

        public void GetComponents<T>(List<T> results)
        {
            _gameObject.GetComponents(results);
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return _gameObject.GetComponentInChildren(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            _gameObject.GetComponentsInChildren(includeInactive, result);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            return _gameObject.GetComponentInParent(type);
        }

        public T[] GetComponentsInParent<T>()
        {
            return _gameObject.GetComponentsInParent<T>();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInParent<T>(includeInactive);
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

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            _gameObject.SendMessage(methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            _gameObject.SendMessageUpwards(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            _gameObject.BroadcastMessage(methodName);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            _gameObject.BroadcastMessage(methodName, parameter);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            _gameObject.BroadcastMessage(methodName, parameter, options);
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
        internal string _methodName;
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

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !_predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return _predicate(); }
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal readonly List<Engine.Invocation> _invokes = new List<Engine.Invocation>();
        internal bool _awoken;
        internal bool _started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Engine.FindMethod(GetType(), methodName);
            var routine = (IEnumerator)Engine.Invoke(this, method, value);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in _coroutines.ToArray())
            {
                if (c._stack.Count > 0 && ReferenceEquals(c._stack.ToArray()[c._stack.Count - 1], routine)) Engine.StopCoroutine(c);
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) Engine.StopCoroutine(routine);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in _coroutines.ToArray())
            {
                if (c._methodName == methodName) Engine.StopCoroutine(c);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var c in _coroutines.ToArray()) Engine.StopCoroutine(c);
        }

        public void Invoke(string methodName, float time)
        {
            _invokes.Add(new Engine.Invocation(methodName, Time.time + time));
        }

        public void CancelInvoke()
        {
            _invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            _invokes.RemoveAll(i => i.MethodName == methodName);
        }

        public bool IsInvoking()
        {
            return _invokes.Count > 0;
        }

        public bool IsInvoking(string methodName)
        {
            return _invokes.Exists(i => i.MethodName == methodName);
        }
    }
}
