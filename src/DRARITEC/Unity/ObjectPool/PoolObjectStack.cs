// ******************************************************************************
//  PoolObjectStack.cs
// ******************************************************************************

using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// The unused instances of one original, up to StackCapacity of them.
    /// </summary>
    public class PoolObjectStack
    {
        /// <summary>
        /// Where returned objects are moved to be out of sight, as far as the pool heap.
        /// </summary>
        private static readonly Vector3 ScrapyardLocation = new Vector3(0.0f, 0.0f, -1000.0f);

        /// <summary>
        /// Raised for every instance this stack creates.
        /// </summary>
        public event Action<PoolObjectStack, PoolObject> PoolObjectCreated;

        /// <summary>
        /// The instances waiting to be popped.
        /// </summary>
        private readonly Stack<PoolObject> _objects;

        /// <summary>
        /// Creates an empty stack; preloadObjectCount only reserves room, FillStack creates the objects.
        /// </summary>
        /// <param name="original">The object to clone.</param>
        /// <param name="stackCapacity">The maximum number of objects kept.</param>
        /// <param name="preloadObjectCount">The number of objects expected.</param>
        public PoolObjectStack(GameObject original, int stackCapacity, int preloadObjectCount)
        {
            Original = original;
            StackCapacity = stackCapacity;
            _objects = new Stack<PoolObject>(preloadObjectCount);
        }

        /// <summary>
        /// The object this stack clones.
        /// </summary>
        public GameObject Original { get; private set; }

        /// <summary>
        /// The maximum number of objects kept; objects returned beyond it are destroyed.
        /// </summary>
        public int StackCapacity { get; private set; }

        /// <summary>
        /// The number of objects waiting in the stack.
        /// </summary>
        public int ObjectCount
        {
            get { return _objects.Count; }
        }

        /// <summary>
        /// Returns the last object returned, or a new instance created under parent when the
        /// stack is empty. Objects destroyed while out of the heap (by a level load) are dropped.
        /// </summary>
        public PoolObject Pop(Transform parent)
        {
            while (_objects.Count > 0)
            {
                var poolObject = _objects.Pop();
                if (poolObject.Instance != null)
                {
                    return poolObject;
                }
            }
            return Create(parent);
        }

        /// <summary>
        /// Takes an object back: deactivates it, parks it under heap if given, and destroys it
        /// instead when the stack is full.
        /// </summary>
        internal void Push(PoolObject poolObject, Transform heap, bool moveToScrapyardLocation)
        {
            poolObject.Deactivate();
            if (_objects.Count >= StackCapacity)
            {
                UnityEngine.Object.Destroy(poolObject.Instance);
                return;
            }

            if (heap != null)
            {
                poolObject.Instance.transform.SetParent(heap, false);
            }
            if (moveToScrapyardLocation)
            {
                poolObject.Instance.transform.position = ScrapyardLocation;
            }
            _objects.Push(poolObject);
        }

        /// <summary>
        /// Creates count new objects under heap and puts them in the stack.
        /// </summary>
        public void FillStack(int count, Transform heap, bool addDontDestroyOnLoad, bool moveToScrapyardLocation)
        {
            for (int i = 0; i < count; i++)
            {
                var poolObject = Create(heap);
                if (addDontDestroyOnLoad)
                {
                    UnityEngine.Object.DontDestroyOnLoad(poolObject.Instance);
                }
                Push(poolObject, heap, moveToScrapyardLocation);
            }
        }

        /// <summary>
        /// Creates an instance and raises PoolObjectCreated.
        /// </summary>
        private PoolObject Create(Transform parent)
        {
            var poolObject = new PoolObject(this, parent);
            if (PoolObjectCreated != null)
            {
                PoolObjectCreated(this, poolObject);
            }
            return poolObject;
        }
    }
}
