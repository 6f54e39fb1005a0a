// ******************************************************************************
// FILE PoolBehaviour.cs
// ******************************************************************************

namespace DRARITEC.Unity.ObjectPool
{
    using UnityEngine;

    /// <summary>
    /// Represents a basic building block of pool functionality.
    /// You derive from this if you need a MonoBehaviour anyway,
    /// and need to be notified of activation/deactivation.
    /// </summary>
    public abstract class PoolBehaviour : MonoBehaviour
    {
        #region properties
        /// <summary>
        /// The pool object pool.
        /// </summary>
        /// <value>The pool object.</value>
        public PoolObject PoolObject { get; private set; }
        #endregion

        #region methods
        /// <summary>
        /// Sets a reference to the according PoolObject instance.
        /// </summary>
        /// <param name="poolObject">The PoolObject instance that contains this PoolBehaviour instance.</param>
        internal void Initialize(PoolObject poolObject)
        {
            this.PoolObject = poolObject;

            // Starts disabled, so Update and similar callbacks do not run on a pooled object until
            // Activate.
            this.enabled = false;
            this.OnInitialize();
        }

        /// <summary>
        /// Enables the object.
        /// </summary>
        internal void Activate()
        {
            // Enabled before OnActivate, so the hook runs with the behaviour already enabled.
            this.enabled = true;
            this.OnActivate();
        }

        /// <summary>
        /// Disables the object.
        /// </summary>
        internal void Deactivate()
        {
            // Reverse of Activate: OnDeactivate runs while still enabled, then the behaviour is
            // switched off.
            this.OnDeactivate();
            this.enabled = false;
        }

        /// <summary>
        /// Implement this to initialize objects like arrays and references to other objects.
        /// </summary>
        protected abstract void OnInitialize();

        /// <summary>
        /// Implement this to set default states.
        /// </summary>
        protected abstract void OnActivate();

        /// <summary>
        /// Implement this to clean up.
        /// </summary>
        protected abstract void OnDeactivate();
        #endregion
    }
}
