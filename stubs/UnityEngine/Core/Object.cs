// Stands in for the Unity engine: the base of every engine object, with Unity's null for destroyed ones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Engine objects get increasing instance ids and compare equal to null once destroyed;
    /// destruction and cloning are handed to the engine.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61
    }

    public partial class Object
    {
        private static int _nextId;
        internal int _instanceId = ++_nextId;
        private string _name = "";
        internal bool _destroyed;

        public string name
        {
            get { return _name; }
            set { _name = value ?? ""; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (ReferenceEquals(o, null) && other != null) return false;
            return this == o;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists._destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            var xNull = ReferenceEquals(x, null) || x._destroyed;
            var yNull = ReferenceEquals(y, null) || y._destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub; Unity refuses to destroy an asset unless
        /// it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (obj == null) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        internal virtual void OnDestroyed()
        {
            _destroyed = true;
        }

        #region Instantiate

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, null, null, false);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation, null, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, null, null, parent, false);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (var go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                result.AddRange(go.LiveComponents.Where(type.IsInstanceOfType));
            }
            return result.ToArray();
        }

        #endregion
    }
}
