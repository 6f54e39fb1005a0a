// ******************************************************************************
//  PoolManager.cs
// ******************************************************************************

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is the default implementation of the IPoolManager interface.
/// It keeps scene GameObjects safe from mass deletion on level loading, by moving them to a safe place.
/// It also keeps track of stacks and objects by using a dictionary with InstanceID keys.
/// </summary>
namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// Default pool manager implementation.
    /// </summary>
    public sealed class PoolManager : IPoolManager
    {
        /// <summary>
        /// default stack capacity (maximum number of objects per stack).
        /// </summary>
        private const int DefaultStackCapacity = 100;

        /// <summary>
        /// default stack size
        /// </summary>
        private const int DefaultStackSize = 0;

        /// <summary>
        /// The pool heap.
        /// </summary>
        private Transform _poolHeap;

        /// <summary>
        /// get a list of all prefabs in the Pool Heap when they were last spawned.
        /// </summary>
        public readonly Dictionary<GameObject, int> OriginalsCount = new Dictionary<GameObject, int>();

        /// <summary>
        /// The stacks the stacks by original identifier.
        /// </summary>
        private readonly Dictionary<int, PoolObjectStack> _stacksByOriginal 
            = new Dictionary<int, PoolObjectStack>();

        /// <summary>
        /// The bowls containing PoolObject components by instance identifier.
        /// </summary>
        private readonly Dictionary<int, PoolObject> _poolObjectsByInstance 
            = new Dictionary<int, PoolObject>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARITEC.Unity.ObjectPool.PoolManager"/> class.
        /// </summary>
        public PoolManager()
        {
            // create safe place for objects to survive level loading
            GameObject poolHeap = new GameObject("PoolHeap");
            // An inactive heap makes every object parked under it inactive in the hierarchy.
            poolHeap.SetActive(false);
            // Keeps the heap, and everything parked under it, alive across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(poolHeap);
            _poolHeap = poolHeap.transform;
            // Moves the heap, and so its parked children, away from the scene origin.
            _poolHeap.position = new Vector3(0.0f, 0.0f, -1000.0f);
        }
        #region IPoolManager
        /// <summary>
        /// Pop the specified original, localPosition, parent and activate.
        /// </summary>
        /// <param name="original">Original.</param>
        /// <param name="localPosition">Local position.</param>
        /// <param name="parent">Parent.</param>
        /// <param name="activate">If set to <c>true</c> activate.</param>
        public PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true)
        {
            // Stacks are keyed by the original's instance id, so two different originals never
            // share a stack, even when their names match.
            int originalId = original.GetInstanceID();

            // if there is no stack for this original yet, build one.
            if (!_stacksByOriginal.ContainsKey(originalId))
            {
                // CreateStack also stores the stack under this id; this assignment writes the same
                // entry.
                _stacksByOriginal[originalId] = CreateStack(original);
            }

            // update the pool heap list of objects
            if (OriginalsCount.ContainsKey(original))
            {
                // The stored value is the stack's capacity, not the number of live objects, and it
                // is refreshed on every Pop.
                OriginalsCount[original] = _stacksByOriginal [originalId].StackCapacity;
            }
            else
            {
                OriginalsCount.Add(original, _stacksByOriginal [originalId].StackCapacity);
            }

            // get a PoolObject (instance) from the stack
			PoolObject pObj = _stacksByOriginal[originalId].Pop(parent == null ? null : _poolHeap);

            // get the Transform component
            Transform trans = pObj.Instance.transform;

            // if we have to move the instance, set a new parent in hierarchy
            if (parent != null)
            {
                // false keeps the local values; they are overwritten right after.
                trans.SetParent(parent, false);
            }
            else if (pObj.Instance.transform.parent != null)
            {
                // re-parent to scene root
                trans.SetParent(null, false);
            }

            // set position
            trans.localPosition = localPosition;
            // Rotation and scale are reset on every Pop, so a recycled instance does not keep the
            // pose it had when pushed.
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;

            // send an Activate event to all according components
            if (activate)
            {
                // With activate false, the caller has to activate the object later.
                pObj.Activate();
            }
            return pObj;
        }

        /// <summary>
        /// The same as the other pop function, but doesn't set a parent or the position.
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
        /// Returns an object to the stack.
        /// </summary>
        /// <param name="gameObject">The instance (a GameObject, not the original)</param>
        public void Push(GameObject gameObject, bool moveToHeap = true, bool moveToScrapyardLocation = false)
        {
            // Instances are found by their own instance id, which is registered when a stack of
            // this manager creates them.
            int instanceId = gameObject.GetInstanceID();

            // if that object is known...
            if (_poolObjectsByInstance.ContainsKey(instanceId))
            {
                // send to stack or destroy it
                _poolObjectsByInstance[instanceId].ReturnToPool(moveToHeap ? _poolHeap : null, moveToScrapyardLocation);
            }
            else
            {
                // Unknown objects are only logged; they are neither pooled nor destroyed.
                Debug.LogWarning("Object is not registered", gameObject);
            }
        }
		
		/// <summary>
		/// Returns an object to the stack.
		/// </summary>
		/// <param name="instance">The instance (a PoolObject, not the original)</param>
		public void Push(PoolObject poolObject, bool moveToHeap = true, bool moveToScrapyardLocation = false)
		{
			// No registration check is made here, unlike the GameObject overload; moveToHeap false
			// passes a null heap.
			poolObject.ReturnToPool(moveToHeap ? _poolHeap : null, moveToScrapyardLocation);
		}

        /// <summary>
        /// Clears all entries from the stacks.
        /// </summary>
        /// <param name="destroyObjectsInHeap"> Whether the surviving objects in the heap shall be destroyed</param>
        public void Clear(bool destroyObjectsInHeap = false)
        {
            // After this, instances already handed out are unknown to the manager, so pushing them
            // by GameObject only logs a warning.
            _poolObjectsByInstance.Clear();
            _stacksByOriginal.Clear();

            if (!destroyObjectsInHeap)
                return;

            // Destroy is deferred to the end of the frame, so the heap's children are not removed
            // while this loop enumerates them.
            foreach (Transform child in _poolHeap)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Returns true if the given object is registered.
        /// </summary>
        ///  <param name="original">The object to check.</param>
        public bool IsObjectRegistered(GameObject original)
        {
            // Looks up the instance map, so this is true for objects created by this manager's
            // stacks. An original that only has a stack is not in that map.
            return _poolObjectsByInstance.ContainsKey(original.GetInstanceID());
        }

        public void PreloadStacks(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
            foreach (var data in preloadData)
            {
                int originalInstanceId = data.Original.GetInstanceID();

                PoolObjectStack stack;
                if (_stacksByOriginal.TryGetValue(originalInstanceId, out stack))
                {
                    // Example: a stack holding 3 objects with a requested count of 5 gets 2 more;
                    // a request of 2 leaves it unchanged.
                    if (stack.ObjectCount < data.ObjectCount)
                    {
                        stack.FillStack(data.ObjectCount - stack.ObjectCount, moveToHeap ? _poolHeap : null, 
                            addDontDestroyOnLoad, moveToScrapyardLocation);
                    }
                }
                else
                {
                    // CreateStack registers the stack and its creation handler before filling, so
                    // every preloaded instance is tracked for Push.
                    stack = CreateStack(data.Original, data.Capacity, data.ObjectCount);
                    stack.FillStack(data.ObjectCount, moveToHeap ? _poolHeap : null, addDontDestroyOnLoad, moveToScrapyardLocation);
                }
            }
        }
        public IEnumerator PreloadStacksAsync(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
            foreach (var data in preloadData)
            {
                int originalInstanceId = data.Original.GetInstanceID();

                PoolObjectStack stack;
                if (_stacksByOriginal.TryGetValue(originalInstanceId, out stack))
                {
                    if (stack.ObjectCount < data.ObjectCount)
                    {
                        stack.FillStack(data.ObjectCount - stack.ObjectCount, moveToHeap ? _poolHeap : null, addDontDestroyOnLoad, moveToScrapyardLocation);
                    }
                }
                else
                {
                    stack = CreateStack(data.Original, data.Capacity, data.ObjectCount);
                    stack.FillStack(data.ObjectCount, moveToHeap ? _poolHeap : null, addDontDestroyOnLoad, moveToScrapyardLocation);
                }

                // One entry per frame when run as a coroutine; an empty list ends without
                // yielding.
                yield return null;
            }
        }
        #endregion

        /// <summary>
        /// Creates a stack for the given original.
        /// </summary>
        /// <param name="original">The prefab to handle.</param>
        /// <param name="stackCapacity">The maximum number of objects to have in the stack.</param>
        /// <param name="preloadObjectCount">The number of objects to precreate in each of available stacks</param>
        /// <returns></returns>
        private PoolObjectStack CreateStack(GameObject original, int stackCapacity = DefaultStackCapacity, int preloadObjectCount = DefaultStackSize)
        {
            // create and initialize
            var stack = new PoolObjectStack(original, stackCapacity, preloadObjectCount);

            // receive an event when objects are instantiated
            stack.PoolObjectCreated += (PoolObjectStack stck, PoolObject obj) => 
                                                _poolObjectsByInstance.Add(obj.Instance.GetInstanceID(), obj);

            // save the stack
            _stacksByOriginal[original.GetInstanceID()] = stack;

            // By now the creation handler is attached, so every instance this stack creates lands
            // in the instance map. Its Add throws if an id is already present.
            return stack;
        }
    }
}
