// Stands in for the Unity engine: Instantiate, which clones a hierarchy and remaps the references inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Type[] EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            GameObject clone;
            Engine.SuspendAwake++;
            try
            {
                clone = CloneTree(sourceGo, map);
                foreach (var pair in map.ToArray())
                {
                    var component = pair.Key as Component;
                    if (component != null && !(component is Transform)) CopyFields(component, pair.Value, map, 0);
                }
            }
            finally
            {
                Engine.SuspendAwake--;
            }
            clone.name = sourceGo.name + "(Clone)";
            var t = clone._transform;
            if (parent != null)
            {
                var pos = t.localPosition;
                var rot = t.localRotation;
                t._parent = parent;
                parent._children.Add(t);
                if (worldPositionStays)
                {
                    t.position = pos;
                    t.rotation = rot;
                }
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            Engine.ActiveStateChanged(clone, new HashSet<Behaviour>());
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source._transform is RectTransform);
            map[source] = go;
            go._activeSelf = source._activeSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            go.hideFlags = source.hideFlags;
            var t = go._transform;
            var st = source._transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[st] = t;
            if (st is RectTransform)
            {
                CopyAll(st, t, map);
            }
            foreach (var component in source._components)
            {
                if (component is Transform || component._destroyed) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy._gameObject = go;
                var b = component as Behaviour;
                if (b != null) ((Behaviour)copy)._enabled = b._enabled;
                go._components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in st._children)
            {
                var childClone = CloneTree(child._gameObject, map);
                childClone._transform._parent = t;
                t._children.Add(childClone._transform);
            }
            return go;
        }

        private static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            var map = new Dictionary<Object, Object> { { original, copy } };
            if (original is ScriptableObject) CopyFields(original, copy, map, 0);
            else CopyAll(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static void CopyAll(object source, object target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != typeof(object) && !EngineBases.Contains(type); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly) field.SetValue(target, CopyValue(field.GetValue(source), map, 0, true));
                }
            }
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (var type = source.GetType(); type != null && !EngineBases.Contains(type) && type != typeof(object); type = type.BaseType)
            {
                if (type.Assembly == typeof(Object).Assembly)
                {
                    CopyAll(source, target, map);
                    break;
                }
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field)) continue;
                    field.SetValue(target, CopyValue(field.GetValue(source), map, depth, false));
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsLiteral) return false;
            if (typeof(Delegate).IsAssignableFrom(field.FieldType)) return false;
            if (field.IsPublic) return !field.IsNotSerialized;
            return field.GetCustomAttribute<SerializeField>() != null;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool engine)
        {
            if (value == null) return null;
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            var type = value.GetType();
            // A struct of the game's own is kept whole, private fields included, whether or not it
            // is marked Serializable. Unity copies such a struct only when it is serializable, and
            // then only its serialized fields.
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType || value is Delegate) return value;
            if (depth > 8) return value;
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, engine), i);
                return copy;
            }
            if (value is IList && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) copy.Add(CopyValue(item, map, depth + 1, engine));
                return copy;
            }
            // A dictionary is copied entry by entry, with its values remapped. Unity does not
            // serialize dictionaries, so in Unity a script's dictionary field in the clone holds
            // only what its initializer gives.
            if (value is IDictionary && type.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in (IDictionary)value) copy[entry.Key] = CopyValue(entry.Value, map, depth + 1, engine);
                return copy;
            }
            if (!engine && type.IsSerializable && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }
}
