// ******************************************************************************
// Transform.cs
// ******************************************************************************

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
    /// <summary>
    /// Extensions for the Unity Transform.
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary>
        /// sets the local position on X with the current Y and Z values
        /// </summary>
        /// <param name="trans">The transform to set on</param>
        /// <param name="newX">The new X value</param>
        public static void SetLocalX(this Transform trans, float newX)
        {
            // Vector3 is a value type, so localPosition is rebuilt and assigned whole. Changing a
            // field on the returned copy would not move the transform.
            trans.localPosition = new Vector3(newX, trans.localPosition.y, trans.localPosition.z);
        }

        /// <summary>
        /// sets the local position on Y with the current X and Z values
        /// </summary>
        /// <param name="trans">The transform to set on</param>
        /// <param name="newY">The new Y value</param>
        public static void SetLocalY(this Transform trans, float newY)
        {
            trans.localPosition = new Vector3(trans.localPosition.x, newY, trans.localPosition.z);
        }

        /// <summary>
        /// sets the local position on Z with the current X and Y values
        /// </summary>
        /// <param name="trans">The transform to set on</param>
        /// <param name="newZ">The new Z value</param>
        public static void SetLocalZ(this Transform trans, float newZ)
        {
            trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, newZ);
        }

        /// <summary>
        /// sets the world position on X with the current Y and Z values
        /// </summary>
        /// <param name="trans">The transform to set on</param>
        /// <param name="newX">The new X value</param>
        public static void SetWorldX(this Transform trans, float newX)
        {
            // World-space version. Under a rotated or scaled parent, changing world X can change
            // all three local components.
            trans.position = new Vector3(newX, trans.position.y, trans.position.z);
        }

        /// <summary>
        /// sets the world position on Y with the current X and Z values
        /// </summary>
        /// <param name="trans">The transform to set on</param>
        /// <param name="newY">The new Y value</param>
        public static void SetWorldY(this Transform trans, float newY)
        {
            trans.position = new Vector3(trans.position.x, newY, trans.position.z);
        }

        /// <summary>
        /// sets the world position on Z with the current X and Y values
        /// </summary>
        /// <param name="trans">The transform to set on</param>
        /// <param name="newZ">The new Z value</param>
        public static void SetWorldZ(this Transform trans, float newZ)
        {
            trans.position = new Vector3(trans.position.x, trans.position.y, newZ);
        }

        /// <summary>
        /// Sets theworld position of X, Y and Z values of the transform
        /// </summary>
        /// <param name="trans">The transform to set on</param>
        /// <param name="newX">The new X value</param>
        /// <param name="newY">The new Y value</param>
        /// <param name="newZ">The new Z value</param>
        public static void SetWorldXYZ(this Transform trans, float newX, float newY, float newZ)
        {
            trans.position = new Vector3(newX, newY, newZ);
        }

        /// <summary>
        /// Resets the localPosition to zero, the localScale to one and the localRotation to the Quaternion identity.
        /// </summary>
        /// <param name="trans">The transform to work on.</param>
        public static void Reset(this Transform trans)
        {
            // All three values are local, so the world pose still follows the parent.
            trans.localScale = Vector3.one;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Sets a new parent while keeping the local position, rotation and scale of the child.
        /// </summary>
        /// <param name="child">the transform to reparent</param>
        /// <param name="parent">the new parent</param>
        public static void Reparent(this Transform child, Transform parent)
        {
            // SetParent keeps the world pose by default and rewrites local values to do so. They
            // are saved here and restored after reparenting, so the child keeps its local offset
            // under the new parent.
            Vector3 localPos = child.localPosition;
            Quaternion localRot = child.localRotation;
            Vector3 localScale = child.localScale;

            child.SetParent(parent);

            child.localPosition = localPos;
            child.localRotation = localRot;
            child.localScale = localScale;
        }

        /// <summary>
        /// Iterates over all child transforms
        /// </summary>
        /// <param name="obj">the object to iterate</param>
        /// <returns>list of children</returns>
        public static IEnumerable<Transform> GetChildren(this Transform obj)
        {
            // obj.transform is obj itself.
            for (int i = 0; i < obj.transform.childCount; i++)
                yield return obj.transform.GetChild(i);
        }

        /// <summary>
        /// Search the parent children and them children down to find the first child with a specific tag
        /// <param name="parent">parent tranform</param>
        /// <param name ="tag">required tag</param>
        /// <param name="recursively">if true search the hierarchy down</param> 
        /// <param name="onlyActive">if true search in active objects)</param> 
        /// <returns>transform of the first object with the required tag</returns>
        /// </summary>
        public static Transform SearchThroughChildrenWithTag(this Transform parent, string tag, bool recursively, bool onlyActive = true)
        {
            // Stays null when no child matches.
            Transform result = null;

            SearchWithTagReference(parent, tag, ref result, recursively, onlyActive);
            return result;
        }

        /// <summary>
        /// Takes IEnumerable because a Transform enumerates its direct children, which lets the
        /// recursion pass a child straight back in.
        /// </summary>
        private static void SearchWithTagReference(IEnumerable parent, string tag, ref Transform result, bool recursively, bool onlyActive)
        {
            foreach (Transform child in parent)
            {
                // With onlyActive, an inactive child is skipped along with its whole subtree.
                // activeSelf ignores the parents' state.
                if (onlyActive && !child.gameObject.activeSelf)
                {
                    continue;
                }

                if (child.tag == tag)
                {
                    result = child;
                    break;
                }

                // Depth first: a child's subtree is searched before the child's next sibling.
                if (recursively)
                {
                    SearchWithTagReference(child, tag, ref result, true, onlyActive);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Search the hierarchy below a specific object by name
        /// </summary>
        /// <param name="xform">the object to look from</param>
        /// <param name ="name">name to look for</param>
        /// <returns>transform of the object with the same name or null</returns>
        public static Transform FindChildByName(this Transform xform, string name)
        {
            // Direct children (or a path) first, then each subtree in sibling order.
            Transform child = xform.Find(name);
            if (child != null)
            {
                return child;
            }
            else
            {
                for (int i = 0; i < xform.childCount; ++i)
                {
                    child = FindChildByName(xform.GetChild(i), name);
                    if (child != null)
                    {
                        return child;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the path (from a given startPoint) to the target object as a string
        /// </summary>
        /// <param name="target">the target object</param>
        /// <param name="startingPoint">the startingPoint (null means use the scene hierarchy root)</param>
        /// <returns>a string representing the path to the target object.</returns>
        public static string GetScenePathForObject(this Transform target, Transform startingPoint = null)
        {
            // Only ancestors are collected here, nearest first; the target's own name is appended
            // last.
            Transform currentParent = target;
            List<string> hierarchy = new List<string>();
            // startingPoint itself is left out of the path. Example: with hierarchy A/B/C and
            // target C, a null start gives "A/B/C" and a start of A gives "B/C".
            while (currentParent.parent != startingPoint)
            {
                currentParent = currentParent.parent;
                hierarchy.Add(currentParent.name);
            }

            string outputString = string.Empty;
            // Reversed so the path reads from the top down.
            hierarchy.Reverse();
            hierarchy.ForEach((string n) => { outputString += n + "/"; });
            outputString += target.name;

            return outputString;
        }
    }
}
