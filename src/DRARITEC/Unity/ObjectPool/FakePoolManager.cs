// ******************************************************************************
//  FakePoolManager.cs
// ******************************************************************************

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// This class implements the IPoolManager interface,
    /// but doesn't do any actual pooling.
    /// 
    /// It's used to easily switch out the implementation.
    /// </summary>
    public sealed class FakePoolManager : IPoolManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DRARITEC.Unity.ObjectPool.FakePoolManager"/> class.
        /// </summary>
        public FakePoolManager()
        {
        }

        #region IPoolManager
        /// <summary>
        /// Returns an instance of the object of your choice, 
        /// be it the original you registered, 
        /// or a recycled copy you weren't using before.
        /// </summary>
        /// <param name="original">Original.</param>
        /// <param name="localPosition">Local position on parent</param>
        /// <param name="parent">A new parent that you'd like to assign to your instance.</param>
        public PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true)
        {
            // Each call builds its own one-slot stack and PoolObject that nothing keeps
            // afterwards, so no instance is shared between calls or held for reuse.
            var stack       = new PoolObjectStack(original, 1, 1);
            PoolObject pObj = new PoolObject(stack);

            Transform trans = pObj.Instance.transform;

            // Reparent
            if (parent != null)
            {
                // Assigning parent keeps the world pose, but the local values are overwritten just
                // below anyway.
                trans.parent = parent;
            }

            // Reposition
            trans.localPosition = localPosition;
            // These resets match PoolManager.Pop, so callers see the same pose from either
            // implementation.
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;

            if(activate)
            {
                pObj.Activate();
            }

            return pObj;
        }

        /// <summary>
        /// The same as the other pop function, 
        /// but doesn't set a parent or the position.
        /// </summary>
        /// <param name="original">The Transform that was registered as an object to recycle.</param>
        public PoolObject Pop(GameObject original)
        {
            return Pop(original, Vector3.zero);
        }

        /// <summary>
        /// The same as the other pop function, but doesn't set a parent or the position.
        /// </summary>
        /// <param name="original">The Transform that was registered as an object to recycle.</param>
        public PoolObject Pop(GameObject original, bool activate)
        {
            return Pop(original, Vector3.zero, null, activate);
        }

        /// <summary>
        /// Returns an object to the pool.
        /// </summary>
        /// <param name="instance">The instance (the GameObject, not the original)</param>
        public void Push(GameObject gameObject, bool moveToHeap, bool moveToScrapyardLocation = false)
        {
            // Returning means destroying at once, so the object must not be used after Push. Both
            // flags are ignored.
            UnityEngine.Object.DestroyImmediate(gameObject);
        }
		
		/// <summary>
		/// Returns an object to the pool.
		/// </summary>
		/// <param name="instance">The instance (a PoolObject, not the original)</param>
		public void Push(PoolObject poolObject, bool moveToHeap, bool moveToScrapyardLocation = false)
		{
			// Only the instance is destroyed; the flags are ignored.
			UnityEngine.Object.DestroyImmediate(poolObject.Instance);
		}
		
        /// <summary>
        /// Clears all entries from the stacks.
        /// </summary>
        /// <param name="destroyObjectsInHeap"> Whether the surviving objects in the heap shall be destroyed</param>
        public void Clear(bool destroyObjectsInHeap)
        {
        }

        /// <summary>
        /// Returns true if the given object is registered.
        /// </summary>
        /// <param name="original">The object to check.</param>
        public bool IsObjectRegistered(GameObject original)
        {
            // Always true, so callers that check before pushing treat every object as poolable.
            return true;
        }

        public void PreloadStacks(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
        }

        public IEnumerator PreloadStacksAsync(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
            // Ends on the first step, so a coroutine running it finishes at once.
            yield break;
        }
        #endregion
    }
}
