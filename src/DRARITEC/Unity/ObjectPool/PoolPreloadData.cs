// ******************************************************************************
//  PoolPreloadData.cs
// ******************************************************************************

using System;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// How many objects of an original to create ahead, and how many its stack keeps at most.
    /// </summary>
    [Serializable]
    public class PoolPreloadData
    {
        [SerializeField]
        private GameObject _original;

        [SerializeField]
        private int _capacity = 100;

        [SerializeField]
        private int _objectCount;

        /// <summary>
        /// The object to preload.
        /// </summary>
        public GameObject Original
        {
            get { return _original; }
        }

        /// <summary>
        /// The stack capacity, used when the stack is created by the preload.
        /// </summary>
        public int Capacity
        {
            get { return _capacity; }
        }

        /// <summary>
        /// The number of objects the stack should hold.
        /// </summary>
        public int ObjectCount
        {
            get { return _objectCount; }
        }
    }
}
