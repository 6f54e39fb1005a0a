// Stands in for the Unity engine: GameObject, with components, active state, tags, layers and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// GameObjects keep a component list and active flags, find components by walking the transform
    /// hierarchy, and deliver messages by reflection through the engine.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        /// <summary>
        /// Only the one-type constructor exists in this stub, so m_Type1 and m_Type2 always stay
        /// null; Unity's attribute also has constructors that take two and three types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _dontDestroyOnLoad;
        private int _layer;

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components) AddComponent(type);
        }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            _transform = rectTransform ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return _layer; }
            set
            {
                if (value < 0 || value > 31) throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                _layer = value;
            }
        }

        /// <summary>
        /// This stub accepts any string, unlike Unity, which throws when a tag that is not defined
        /// in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed) return false;
                for (var t = _transform; t != null; t = t._parent)
                {
                    if (!t._gameObject._activeSelf) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A tag that is not defined just gives false in this stub, while Unity also logs an error
        /// for it.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var before = Engine.ActiveBehaviours(this);
            _activeSelf = value;
            Engine.ActiveStateChanged(this, before);
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        internal IEnumerable<Component> LiveComponents
        {
            get { return _components.Where(c => !c._destroyed); }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return LiveComponents.FirstOrDefault(type.IsInstanceOfType);
        }

        public Component GetComponent(string type)
        {
            return LiveComponents.FirstOrDefault(c => c.GetType().Name == type);
        }

        public T[] GetComponents<T>()
        {
            return LiveComponents.OfType<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return LiveComponents.Where(type.IsInstanceOfType).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeInHierarchy) return;
            result.AddRange(LiveComponents.Where(type.IsInstanceOfType));
            foreach (var child in _transform._children.ToArray())
            {
                child._gameObject.CollectInChildren(type, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            return GetComponentsInParent(type, false).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            for (var t = _transform; t != null; t = t._parent)
            {
                if (!includeInactive && !t._gameObject.activeInHierarchy) continue;
                result.AddRange(t._gameObject.LiveComponents.Where(type.IsInstanceOfType));
            }
            return result.ToArray();
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            var received = Send(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private bool Send(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            var received = false;
            foreach (var component in _components.ToArray())
            {
                if (component._destroyed || !(component is MonoBehaviour)) continue;
                var method = Engine.FindMethod(component.GetType(), methodName);
                if (method == null) continue;
                received = true;
                Engine.Invoke(component, method, value);
            }
            return received;
        }

        #endregion

        #region Static find

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var path = name.TrimStart('/');
            var parts = path.Split('/');
            foreach (var go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (parts.Length == 1)
                {
                    if (go.name == name) return go;
                    continue;
                }
                if (go._transform._parent != null && name.StartsWith("/")) continue;
                if (go.name != parts[parts.Length - 1]) continue;
                var t = go._transform;
                var match = true;
                for (var i = parts.Length - 1; i >= 0; i--)
                {
                    if (t == null || t._gameObject.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                    t = t._parent;
                }
                if (match && (!name.StartsWith("/") || t == null)) return go;
            }
            return null;
        }

        #endregion

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            Engine.Unregister(this);
        }
    }
}
