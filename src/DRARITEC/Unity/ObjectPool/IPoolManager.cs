// ******************************************************************************
//  IPoolManager.cs
// ******************************************************************************

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// This interface describes how to work with pooling objects.
    /// </summary>
    public interface IPoolManager
    {
        /// <summary>
        /// Returns an instance of the object of your choice, be it the original you registered, or a recycled copy you weren't using before.
        /// </summary>
        /// <param name="original">The object to instantiate or return from the stack</param>
        /// <param name="localPosition">The local position to give the instance.</param>
        /// <param name="parent">A new parent that you'd like to assign to your instance.</param>
        PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true);

        /// <summary>
        /// The same as the other pop function, but doesn't set a parent or the position.
        /// </summary>
        /// <param name="original">The Transform that was registered as an object to recycle.</param>
        PoolObject Pop(GameObject original);

        /// <summary>
        /// The same as the other pop function, but doesn't set a parent or the position.
        /// </summary>
        /// <param name="original">The Transform that was registered as an object to recycle.</param>
        PoolObject Pop(GameObject original, bool activate);

        /// <summary>
        /// same as Push(GameObject). Only useful if you need to use a derived PoolObject (PoolBehaviour or PoolComponent).
        /// </summary>
        /// <param name="gameObject">GameObject</param>
        /// <param name="moveToHeap"> if true the object will be moved to the pool heap object</param>
        void Push(GameObject gameObject, bool moveToHeap = true, bool moveToScrapyardLocation = false);
		
		/// <summary>
		/// same as Push(GameObject). Only useful if you need to use a derived PoolObject (PoolBehaviour or PoolComponent).
		/// </summary>
		/// <param name="poolObject">PoollObject instance</param>
		/// <param name="moveToHeap"> if true the object will be moved to the pool heap object</param>
		void Push(PoolObject poolObject, bool moveToHeap = true, bool moveToScrapyardLocation = false);

        /// <summary>
        /// Clears all entries from the stacks.
        /// </summary>
        /// <param name="destroyObjectsInHeap"> Whether the surviving objects in the heap shall be destroyed</param>
        void Clear(bool destroyObjectsInHeap = false);

        /// <summary>
        /// Returns true if the given object is registered, meaning it can be recycled with this pool.
        /// </summary>
        /// <param name="original">The object to check.</param>
        bool IsObjectRegistered(GameObject original);

        /// <summary>
        /// In PoolManager, each entry tops its original's stack up to the requested object count;
        /// an existing stack is never shrunk. With moveToHeap the new objects are parked under the
        /// pool heap.
        /// </summary>
        void PreloadStacks(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false);
        /// <summary>
        /// Same work, but PoolManager yields once after each entry, so as a coroutine it spreads
        /// creation over frames, one entry per frame.
        /// </summary>
        IEnumerator PreloadStacksAsync(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false);
    }
}
