// ******************************************************************************
//  IPoolManagerExtensions.cs
// ******************************************************************************

using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// Extensions to the IPoolManager interface
    /// </summary> 
    public static class IPoolManagerExtensions
    {
        #region IPoolManager Extensions
        /// <summary>
        /// Acts like the Pop(Transform, Vector3) method, but uses a nested type template.
        /// </summary>
        /// <remarks>
        /// Keep in mind that the original you pass must have the component attached,
        /// or else an exception will be thrown at runtime.
        /// </remarks>
        /// <typeparam name="T">The nested type that you'd like to be returned.</typeparam>
        /// <param name="pool">The pool instance to recycle from.</param>
        /// <param name="original">The original you'd like to have a clone of.</param>
        /// <param name="localPosition">Where the new object will be placed.</param>
        /// <param name="parent">Who to attach it to.</param>
        /// <returns>A new instance of your requested object</returns>
        public static T Pop<T>(this IPoolManager pool, T original, Vector3 localPosition, Transform parent = null, bool activate = true) where T : Component
        {
            // A null original returns null without touching the pool.
            if (original != null)
            {
                var o = pool.Pop(original.gameObject, localPosition, parent, activate);
                // GetComponent returns null when the instance lacks T; the popped instance is not
                // pushed back in that case.
                return o.Instance.GetComponent<T>();
            }
            else
                return null;
        }

        /// <summary>
        /// same as Push(GameObject). Only useful if you need to use a derived PoolObject (PoolBehaviour or PoolComponent).
        /// </summary>
        /// <param name="obj">The object to return</param>
        /// <param name="moveToHeap"> if true the object will be moved to the pool heap object</param>
        public static void Push(this IPoolManager pool, Component obj, bool moveToHeap, bool moveToScrapyardLocation = false)
        {
            // A null component is ignored. The whole GameObject that owns the component is pushed,
            // not just the component.
            if(obj != null)
            {
                pool.Push(obj.gameObject, moveToHeap, moveToScrapyardLocation);
            }
        }
        #endregion
    }
}
