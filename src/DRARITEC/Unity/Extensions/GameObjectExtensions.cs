// ******************************************************************************
// GameObject.cs
// ******************************************************************************

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
    /// <summary>
    /// Various useful extensions for the GameObject
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Returns the first component of type T that is found on this GameObject.
        /// If it's not found, it is added.
        /// </summary>
        /// <typeparam name="T">The type of the component to return/add</typeparam>
        /// <param name="go">The GameObject to work on</param>
        /// <returns>the first component of type T that is found on this GameObject.</returns>
        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            // GetComponents only tests whether a T is present. If several T are attached the first
            // one wins, and AddComponent runs only when there are none.
            T[] components = go.GetComponents<T>();
            return (components == null || components.Length == 0)
                ? go.AddComponent<T>()
                : components[0];
        }

        /// <summary>
        /// Sets this object and all its children to the specific layer
        /// </summary>
        /// <param name="obj">The object to start playing with</param>
        /// <param name="layer">The layer to set.</param>
        public static void SetLayerRecursively(this GameObject obj, int layer)
        {
            // The layer is set on this object before descending, so the whole subtree, root
            // included, ends up on the same layer.
            obj.layer = layer;
            foreach (Transform t in obj.transform)
                SetLayerRecursively(t.gameObject, layer);
        }

        /// <summary>
        /// Returns true if the given object has a component of type T.
        /// </summary>
        /// <typeparam name="T">The type of the component to check for.</typeparam>
        /// <param name="go">The GameObject to check on.</param>
        /// <returns>true if the given object has a component of type T otherwise calse.</returns>
        public static bool HasComponent<T>(this GameObject go) where T : Component
        {
            // True as soon as one component of type T, or of a subclass, is attached.
            T[] components = go.GetComponents<T>();
            return (components != null && components.Length > 0);
        }

        /// <summary>
        /// Finds a component on the given named child.
        /// </summary>
        /// <typeparam name="T">The type of the component to find.</typeparam>
        /// <param name="root">The object to start looking from.</param>
        /// <param name="name">The name of the child to look for.</param>
        /// <param name="includeInactives">if true include searching on inactive objects.</param>
        /// <returns>The component in the child or null if there it isn't found.</returns>
        public static T FindComponentInChildren<T>(this GameObject root, string name, bool includeInactives = true) where T : Component
        {
            // Transform.Find matches a direct child name or a slash-separated path from this
            // object; deeper descendants are not searched by name alone.
            Transform t = root.transform.Find(name);
            return t != null && (includeInactives || t.gameObject.activeInHierarchy)
                ? t.GetComponent<T>()
                : null;
        }

        /// <summary>
        /// Finds all child GameObjects under the root.
        /// </summary>
        /// <param name="obj">The root object to start from.</param>
        /// <returns>A list of all children GameObjects.</returns>
        public static IEnumerable<GameObject> GetChildren(this GameObject obj)
        {
            // Direct children only, in sibling order; childCount is read again on each step.
            for (int i = 0; i < obj.transform.childCount; i++)
                yield return obj.transform.GetChild(i).gameObject;
        }

        /// <summary>
        /// Finds a child under the root by name.
        /// </summary>
        /// <param name="root">The object to start looking from.</param>
        /// <param name="name">The name of the child to look for.</param>
        /// <returns>The child GameObject or null if it isn't found.</returns>
        public static GameObject FindChild(this GameObject root, string name)
        {
            Transform child = root.transform.Find(name);
            return child != null ? child.gameObject : null;
        }

        /// <summary>
        /// Finds a child under the root by name recursively.
        /// </summary>
        /// <param name="root">The object to start looking from.</param>
        /// <param name="name">The name of the child to look for.</param>
        /// <returns>The first child game object by that name or null if it isn't found.</returns>
        public static GameObject FindChildRecursively(this GameObject root, string name)
        {
            // Direct children (or a path) are checked first, then each child's subtree in sibling
            // order. A deep match under an earlier sibling therefore wins over a shallow one under
            // a later sibling.
            Transform child = root.transform.Find(name);
            if (child != null)
                return child.gameObject;

            for (int i = 0; i < root.transform.childCount; ++i)
            {
                GameObject childObj = root.transform.GetChild(i).gameObject;
                GameObject res = FindChildRecursively(childObj, name);
                if (res != null) return res;
            }
            // Also reached when the object has no children.
            return null;
        }

        /// <summary>
        /// Returns the path from a specific starting point to this GameObject.
        /// </summary>
        /// <param name="obj">The GameObject to get the path for.</param>
        /// <param name="startingPoint">optional. The GameObject to stop the path generation. Default is the Root GameObject.</param>
        /// <returns>The string of GameObject names seperated by '/' that is the path to this GameObject.</returns>
        public static string GetPath(this GameObject obj, GameObject startingPoint = null)
        {
            // A null starting point walks up to the scene root.
            return obj.transform.GetScenePathForObject(startingPoint != null ? startingPoint.transform : null);
        }

        /// <summary>
        /// Returns the name of the prefab
        /// </summary>
        /// <param name="obj">the gameobject instantiated from the prefab</param>
        /// <returns>The name of the prefab</returns>
        public static string GetPrefabName(this GameObject obj)
        {
            String instantiateName = obj.name;
            //clean "Instantiated" suffix
            int indexOf = instantiateName.IndexOf("(Clone)");
            // Everything from the first "(Clone)" on is cut. Example: "Enemy(Clone)" and
            // "Enemy(Clone)(Clone)" both become "Enemy".
            if (indexOf >= 0)
            {
                instantiateName = instantiateName.Remove(indexOf);
            }
            return instantiateName;
        }

        /// <summary>
        /// Returns the children GameObject's of type T.
        /// </summary>
        /// <typeparam name="T">The type of children to search for.</typeparam>
        /// <param name="go">The GameObject to search on.</param>
        /// <returns>The array of children GameObject's of type T.</returns>
        public static T[] GetChildrenComponents<T>(this GameObject go) where T : Component
        {
            List<T> list = new List<T>();

            for (int i = 0; i < go.transform.childCount; i++)
            {
                // One component per direct child; children without T are skipped, so the array can
                // be shorter than childCount or empty.
                T c = go.transform.GetChild(i).gameObject.GetComponent<T>();
                if (c != null)
                    list.Add(c);
            }

            return list.ToArray();
        }
    }
}
