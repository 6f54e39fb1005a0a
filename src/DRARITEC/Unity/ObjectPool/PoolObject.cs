// ******************************************************************************
//  PoolObject.cs
// ******************************************************************************

using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// One instance of a stack's original, with the PoolBehaviours on it.
    /// </summary>
    public class PoolObject
    {
        /// <summary>
        /// The stack the instance goes back to.
        /// </summary>
        private readonly PoolObjectStack _stack;

        /// <summary>
        /// The PoolBehaviours on the instance and its children, found once at creation.
        /// </summary>
        private readonly PoolBehaviour[] _behaviours;

        /// <summary>
        /// Instantiates the stack's original, moves it under parent if one is given, and
        /// initializes its PoolBehaviours.
        /// </summary>
        /// <param name="stack">The stack whose original is cloned.</param>
        /// <param name="parent">The parent for the new instance, or null for the scene root.</param>
        public PoolObject(PoolObjectStack stack, Transform parent = null)
        {
            _stack = stack;
            Instance = Object.Instantiate(stack.Original) as GameObject;
            if (parent != null)
            {
                Instance.transform.SetParent(parent, false);
            }

            _behaviours = Instance.GetComponentsInChildren<PoolBehaviour>(true);
            foreach (var behaviour in _behaviours)
            {
                behaviour.Initialize(this);
            }
        }

        /// <summary>
        /// The pooled GameObject.
        /// </summary>
        public GameObject Instance { get; private set; }

        /// <summary>
        /// Activates the instance, then its PoolBehaviours.
        /// </summary>
        public void Activate()
        {
            Instance.SetActive(true);
            foreach (var behaviour in _behaviours)
            {
                behaviour.Activate();
            }
        }

        /// <summary>
        /// Deactivates the PoolBehaviours, then the instance.
        /// </summary>
        internal void Deactivate()
        {
            foreach (var behaviour in _behaviours)
            {
                behaviour.Deactivate();
            }
            Instance.SetActive(false);
        }

        /// <summary>
        /// Hands the instance back to its stack, which keeps it or destroys it when full.
        /// </summary>
        /// <param name="heap">Where to park the instance, or null to leave it where it is.</param>
        /// <param name="moveToScrapyardLocation">Whether to move it out of sight as well.</param>
        public void ReturnToPool(Transform heap, bool moveToScrapyardLocation)
        {
            _stack.Push(this, heap, moveToScrapyardLocation);
        }
    }
}
