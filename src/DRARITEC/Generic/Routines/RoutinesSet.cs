/*
 * Runs a group of routines side by side: each MoveNext call steps every routine in the list once,
 * then drops those whose IsFinished is true. The set counts as finished, and MoveNext returns
 * false, once the list is empty; an empty set does this on its first call. Plain enumerators are
 * wrapped in Routine objects on Add. The live list can be enumerated, and it can be changed
 * through Add and Remove.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Routines
{
    public class RoutinesSet : IEnumerator, IRoutine, IEnumerable, IEnumerable<IRoutine>
    {
        #region Fields

        /// <summary>
        /// Holds the routines still running. Their order only decides which one is stepped first
        /// within a call.
        /// </summary>
        private readonly List<IRoutine> _routines = new List<IRoutine>();

        private bool _isStarted;
        private bool _isFinished;

        #endregion

        #region Constructors

        public RoutinesSet()
        {	
        }

        /// <summary>
        /// The cast selects the IEnumerable overload instead of binding back to this params
        /// constructor.
        /// </summary>
        public RoutinesSet(params IEnumerator[] routines)
            :
            this((IEnumerable < IEnumerator >) routines)
        {
        }

        public RoutinesSet(params IRoutine[] routines)
            :
            this((IEnumerable < IRoutine >) routines)
        {
        }

        public RoutinesSet(IEnumerable<IEnumerator> routines)
        {
            Add(routines);
        }

        public RoutinesSet(IEnumerable<IRoutine> routines)
        {
            Add(routines);
        }

        #endregion

        #region Routine interface

        public bool IsStarted
        {
            get
            {
                return _isStarted;
            }
        }

        public bool IsFinished
        {
            get
            {
                return _isFinished;
            }
        }

        public object ExitValue
        {
            get
            {
                return default(object);
            }
        }

        #endregion

        #region IEnumerator

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Hands out the live list's enumerator, so changing the set while enumerating it
            // throws.
            return _routines.GetEnumerator();
        }

        public object Current
        {
            get
            {
                return null;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return _routines.Count == 0;
            }
        }

        // key method, invokes once per frame
        public bool MoveNext()
        {
            _isStarted = true;

            // Steps over a copy, so a routine that adds to or removes from this set during its own
            // step does not change the list being looped, which would make the foreach throw.
            var all = _routines.ToList();

            foreach (var x in all)
            {
                // The return value is ignored here; whether a routine has ended is judged
                // afterwards from its IsFinished flag.
                x.MoveNext();
            }

            // remove finished routines
            // additional iteration invokes, but we must to
            _routines.RemoveAll(x => x.IsFinished);
            // The set stays finished until something is added and MoveNext runs again.
            _isFinished = _routines.Count == 0;

            return _isFinished == false;
        }

        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region API

        public IRoutine Add(IRoutine routine)
        {
            _routines.Add(routine);

            return routine;
        }

        public IRoutine Add(IEnumerator routine)
        {
            // Returns the wrapper rather than the enumerator, because the wrapper is the object
            // that is stored, for example for a later Remove.
            var routineObject = new Routine(routine);

            Add((IRoutine)routineObject);

            return routineObject;
        }

        public void Add(IEnumerable<IRoutine> routines)
        {
            _routines.AddRange(routines);
        }

        public void Add(IEnumerable<IEnumerator> routines)
        {
            Add(routines.Select(x => new Routine(x)).Cast<IRoutine>());
        }

        public void Break()
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region IEnumerable

        public IEnumerator<IRoutine> GetEnumerator()
        {
            return _routines.GetEnumerator();
        }

        #endregion

        #region bad API

        public void Remove(IRoutine routine)
        {
            _routines.Remove(routine);
        }

        #endregion
    }
}
