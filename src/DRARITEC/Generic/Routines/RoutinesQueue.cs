/*
 * Runs routines one after another from a FIFO queue, and each MoveNext call steps only the routine
 * at the head. When the head reports it has ended, it is dequeued and the next one is stepped in
 * that same call, so no call is spent on a routine that has already ended. Plain enumerators are
 * wrapped in Routine objects when enqueued. The caller keeps calling MoveNext until it returns
 * false, and Clear or Break empties the queue so that the next call ends the run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic.Monads;

namespace DRARITEC.Generic.Routines
{
    // RoutineQueue - set of routines which executes in queue
    public class RoutinesQueue : IEnumerator, IRoutine
    {
        #region Fields

        /// <summary>
        /// The head is the running routine; the rest wait their turn in the order they were added.
        /// </summary>
        private readonly Queue<IRoutine> _queue = new Queue<IRoutine>();

        private bool _finished;
        private bool _started;

        #endregion

        #region Constructors

        public RoutinesQueue()
        {
            // in some cases there is need to create routine in pending state
        }

        /// <summary>
        /// The cast selects the IEnumerable overload instead of binding back to this params
        /// constructor.
        /// </summary>
        public RoutinesQueue(params IEnumerator[] routines)
            :
            this((IEnumerable < IEnumerator >) routines)
        {
        }

        public RoutinesQueue(params IRoutine[] routines)
            :
            this((IEnumerable < IRoutine >) routines)
        {
        }

        public RoutinesQueue(IEnumerable<IEnumerator> routines)
        {
            Enqueue(routines);
        }

        public RoutinesQueue(IEnumerable<IRoutine> routines)
        {
            Enqueue(routines);
        }

        #endregion

        #region Routine interface

        public bool IsStarted
        {
            get
            {
                return _started;
            }
        }

        public bool IsFinished
        {
            get
            {
                return _finished;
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

        public object Current
        {
            get
            {
                return null;
            }
        }

        // key method, invokes once per frame
        public bool MoveNext()
        {
            _started = true;

            while (_queue.Count > 0)
            {
                _finished = false;

                // operates with head of queue
                var first = _queue.Peek();

                // A head that is still running stops the loop and stays at the front for the next
                // call. For example, with [A, B] where A has just ended, A is dequeued and B is
                // stepped in this same call.
                if (first.MoveNext())
                {
                    break;
                }

                _queue.Dequeue();
            }

            // An empty queue finishes on its first call and returns false, whether it was never
            // filled or was emptied by Break. Enqueuing afterwards makes the next call active
            // again.
            _finished = _queue.Count == 0;

            return !_finished;
        }

        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region API

        public RoutinesQueue Enqueue(IRoutine routine)
        {
            _queue.Enqueue(routine);

            return this;
        }

        public RoutinesQueue Enqueue(IEnumerator routine)
        {
            // Wraps the enumerator so the queue only ever holds IRoutine objects.
            Enqueue((IRoutine)new Routine(routine));

            return this;
        }

        public void Enqueue(IEnumerable<IRoutine> routines)
        {
            routines.ForEach(x => _queue.Enqueue(x));
        }

        public void Enqueue(IEnumerable<IEnumerator> routines)
        {
            Enqueue(routines.Select(x => new Routine(x)).Cast<IRoutine>());
        }

        // removes all routines
        // alternative way - call 'Break'
        public void Clear()
        {
            _queue.Clear();
        }

        // invalidates any remaining routines
        // they will never be executed
        public void Break()
        {
            Clear();
        }

        #endregion
    }
}
