using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic
{
	/// <summary>
	/// A two-way toggle lock that can be used like a single boolean, but locks only when all lockers let go.
	/// </summary>
	public class MultiLock
	{
		/// <summary>
		/// Occurred when the lock was toggled.
		/// </summary>
		/// <remarks>True locks true, false unlocked false.</remarks>
		public event Action<bool> Changed;

        /// <summary>
        /// Weak references stop an owner that is collected without unlocking from holding the lock
        /// forever. IsLocked counts entries as they stand, so a dead entry keeps it locked until
        /// the next Lock, Unlock or Cleanup.
        /// </summary>
        private readonly List<WeakReference> _keys = new List<WeakReference>();
		private static Predicate<WeakReference> _isDeadReference = x => x == null || !x.IsAlive;
		/// <summary>
		/// Checks if the lock is locked.
		/// </summary>
		public bool IsLocked
		{
			get { return _keys.Count > 0; }
		}

		/// <summary>
		/// Removes the references whose owners are gone.
		/// </summary>
		public void Cleanup()
		{
		    _keys.RemoveAll(_isDeadReference);
		}

		/// <summary>
		/// Distinguishes whether the lock is locked by the given instance.
		/// </summary>
		/// <param name="key">The instance to check.</param>
		/// <returns>True if locked, false otherwise.</returns>
		public bool IsLockedBy(object key)
		{
			if(key == null)
			{
				return false;
			}

            foreach (var r in _keys)
		    {
                if (r != null && r.IsAlive && r.Target == key)
		        {
		            return true;
		        }
		    }
            return false;
		}

		/// <summary>
		/// Locks the lock by the specified instance.
		/// </summary>
		/// <param name="key"></param>
		public bool Lock(object key)
		{
			if(key == null)
			{
				throw new ArgumentNullException("key");
			}

			// The state is read before Cleanup so Changed fires only on a real transition from
			// unlocked to locked.
			var lockState = IsLocked;
			Cleanup();
		    // The same owner is stored once, so one Unlock releases it however many times it
		    // locked.
		    if(_keys.All(x => x.Target != key))
		    {
                _keys.Add(new WeakReference(key));
		    }

			// Returns true only when this call took the lock from unlocked to locked.
			if(!lockState && IsLocked)
			{
				if(Changed != null)
				{
					Changed(true);
				}
                return true;
			}
            return false;
		}

		/// <summary>
		/// unlock = true releases; false locks.
		/// </summary>
		public bool Toggle(bool unlock, object owner)
		{
			return unlock ? Unlock(owner) : Lock(owner);
		}

		/// <summary>
		/// Unlocks the lock by the given instance.
		/// </summary>
		/// <param name="key"></param>
		public bool Unlock(object key)
		{
			if(key == null)
			{
				throw new ArgumentNullException("key");
			}

			var lockState = IsLocked;
			Cleanup();
            // Removes every entry for this owner. An Unlock by an owner that never locked leaves
            // the other holders in place.
            _keys.RemoveAll(x => x != null && x.Target == key);
			if(lockState && !IsLocked)
			{
				if(Changed != null)
				{
					Changed(false);
				}
                return true;
			}
            return false;
		}

		#region Operators

		/// <summary>
		/// operator true and false let the lock be used directly in if and in &amp;&amp; / ||
		/// conditions.
		/// </summary>
		public static bool operator true(MultiLock d)
		{
			return d.IsLocked;
		}

		public static bool operator false(MultiLock d)
		{
			return !d.IsLocked;
		}

		public static implicit operator bool(MultiLock d)
		{
			return d.IsLocked;
		}

		/// <summary>
		/// "l += owner" locks and keeps the same instance, so the variable still refers to the
		/// original lock.
		/// </summary>
		public static MultiLock operator +(MultiLock l, object o)
		{
			l.Lock(o);
			return l;
		}

		public static MultiLock operator -(MultiLock l, object o)
		{
			l.Unlock(o);
			return l;
		}

		#endregion
	}
}
