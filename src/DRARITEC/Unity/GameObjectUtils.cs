// ******************************************************************************
// GameObjectUtils.cs
// ******************************************************************************

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using DRARITEC.Unity.Extensions;

namespace DRARITEC.Unity
{
    /// <summary>
    /// Utility to work on GameObjects.
    /// </summary>
    public static class GameObjectUtils
    {
        /// <summary>
        /// Instantiates a GameObject as the child of the parent.
        /// </summary>
        /// <param name="prefab">the GameObject to clone and parent</param>
        /// <param name="parent">the parent of the GameObject or none. If not will instantiate a copy of the GameObject.</param>
        /// <returns>the new instance of the GameObject or a copy.</returns>
        public static GameObject InstantiatePrefab(GameObject prefab, Transform parent)
        {
            // The copy is created at scene root first and is moved under the parent only
            // afterwards.
            GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
            // Reparent keeps the prefab's local position, rotation and scale under the new parent
            // instead of its world pose. A null parent leaves the copy at scene root.
            if (parent != null)
            {
                //set the UI parent
                instance.transform.Reparent(parent);
            }
            return instance;
        }
		
        /// <summary>
        /// Instantiates a GameObject without a parent.
        /// </summary>
        /// <param name="prefab">the GameObject to clone</param>
        /// <returns>the new instance of the GameObject.</returns>
        public static GameObject InstantiatePrefab(GameObject prefab)
        {
            return UnityEngine.Object.Instantiate(prefab) as GameObject;
        }

        /// <summary>
        /// Instantiates a Prefab without a parent.
        /// </summary>
        /// <typeparam name="T">the type of MonoBehaviour the prefab is.</typeparam>
        /// <param name="prefab">The MonoBehaviour to clone</param>
        /// <returns>the new instance of the MonoBehaviour</returns>
        public static T InstantiatePrefab<T>(T prefab) where T : MonoBehaviour
        {
            return UnityEngine.Object.Instantiate(prefab) as T;
        }

        /// <summary>
        /// Instantiates a Prefab as the child of the parent.
        /// </summary>
        /// <typeparam name="T">the type of MonoBehaviour the prefab is.</typeparam>
        /// <param name="prefab">the MonoBehaviour to clone and parent</param>
        /// <param name="parent">the parent of the MonoBehaviour or none. If not will instantiate a copy of the MonoBehaviour.</param>
        /// <returns>the new instance of the MonoBehaviour or a copy.</returns>
        public static T InstantiatePrefab<T>(T prefab, Transform parent) where T : MonoBehaviour
        {
            T instance = UnityEngine.Object.Instantiate(prefab) as T;
            // Same reparenting rule as the GameObject overload: local values are kept and a null
            // parent leaves the copy at root.
            if (parent != null) 
            {
                //set the UI parent
                instance.transform.Reparent(parent);
            }
            return instance;
        }

        /// <summary>
        /// Instantiates a Prefab and returns its component of type T.
        /// </summary>
        /// <typeparam name="T">the type of MonoBehaviour the prefab is.</typeparam>
        /// <param name="prefab">the prefab to clone and parent</param>
        /// <param name="parent">the parent of the MonoBehaviour or none. If not will instantiate a copy of the MonoBehaviour.</param>
        /// <returns>the new instance of the MonoBehaviour or a copy.</returns>
        public static T InstantiatePrefabAndGetComponent<T>(GameObject prefab, Transform parent = null) 
            where T : Component
        {
            // The instance is created before the component check. When T is missing it stays in
            // the scene and only null is returned.
            GameObject go = InstantiatePrefab(prefab, parent);
            T comp = go.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
            // The message uses the prefab's name, because the clone's name carries a "(Clone)"
            // suffix.
            Debug.LogError(string.Format("Couldn't find any components of type \"{0}\" on \"{1}\"!", typeof(T), prefab.name));
            return null;
        }

        /// <summary>
        /// Finds all the components of type T in the scene even ones that are set to inactive.
        /// </summary>
        /// <typeparam name="T">Type of component required.</typeparam>
        /// <returns>Enumerable Collection of components of type T</returns>
        public static IEnumerable<T> FindComponentsInScene<T>()
        {
            // Cast is lazy; nothing is searched until the result is enumerated.
            return FindComponentsInScene(typeof(T)).Cast<T>();
        }

        /// <summary>
        /// Finds all the components of type t in the scene even ones that are set to inactive.
        /// </summary>
        /// <param name="t">Type of component required.</param>
        /// <returns>Enumerable Collection of components of type t</returns>
        public static IEnumerable<Component> FindComponentsInScene(Type t)
        {
            // Types derived from UnityEngine.Object are matched directly with GetComponents(t).
            // Other types, such as interfaces, go through the name-based branch and are filtered
            // by IsInstanceOfType.
            if(typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                foreach(GameObject go in FindObjectsInScene(x => x.GetComponents(t).Length > 0))
                {
                    foreach(Component comp in go.GetComponents(t))
                    {
                        yield return comp;
                    }
                }
            }
            else
            {
                string typeName = t.Name;
                // The returned Component converts to bool through UnityEngine.Object's implicit
                // operator, true when found. Components that only share the type name are dropped
                // by the IsInstanceOfType check below.
                foreach(GameObject go in FindObjectsInScene(x => x.GetComponent(typeName)))
                {
                    foreach(Component comp in go.GetComponents<Component>())
                    {
                        if(t.IsInstanceOfType(comp))
                        {
                            yield return comp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// gets all the root GameObjects in a scene. Including restoring hidden ones.
        /// </summary>
        /// <param name="predicate">Function to use to search in the scene</param>
        /// <returns></returns>
        public static IEnumerable<GameObject> FindObjectsInScene(Func<GameObject, bool> predicate)
        {
            // Only roots start a walk, so each object is visited once rather than once per
            // ancestor.
            foreach(GameObject obj in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            {
                if(obj.transform.parent == null) // it's a root
                {
                    foreach(GameObject o in FindObjects(obj, predicate))
                    {
                        yield return o;
                    }
                }
            }
        }
        
        /// <summary>
        /// Finds a hierarchy of game objects from a root downwards.
        /// </summary>
        /// <param name="root">GameObject to start traversing from</param>
        /// <param name="predicate">Function to use to search in the hierarchy</param>
        /// <returns>A list of GameObjects that match the criteria of the specified function.</returns>
        public static IEnumerable<GameObject> FindObjects(GameObject root, Func<GameObject, bool> predicate)
        {
            // Pre-order: a matching root is yielded before any of its descendants.
            if (predicate(root))
            {
                yield return root;
            }
            // childCount is read once at the start, so children added during enumeration are not
            // visited.
            int i = 0, c = root.transform.childCount;
            while(i < c)
            {
                foreach(GameObject obj in FindObjects(root.transform.GetChild(i).gameObject, predicate))
                {
                    yield return obj;
                }
                i++;
            }
        }
    }
}
