using System.Collections;
using System.Collections.Generic;

namespace DRARITEC.Generic.Routines
{
    /// <summary>
    /// Steps an IEnumerator like a coroutine, one yield per MoveNext. A yielded IEnumerator (an
    /// IRoutine too) runs nested, as a call: its caller goes on once it ends, in the same step.
    /// A yielded Break ends the routine with its value as ExitValue. A yielded Parallel starts or
    /// stops a routine that is stepped alongside; the routine is finished only when those are too.
    /// </summary>
    public class Routine : IRoutine
    {
        #region Fields

        // the running enumerator and the nested ones it waits for, innermost on top
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();

        private readonly RoutinesSet _parallel = new RoutinesSet();

        private object _current;
        private object _exitValue;
        private bool _started;

        #endregion

        #region Constructors

        public Routine(IEnumerator routine)
        {
            _stack.Push(routine);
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
                return _stack.Count == 0 && _parallel.IsEmpty;
            }
        }

        public object ExitValue
        {
            get
            {
                return _exitValue;
            }
        }

        // stops the main enumerator; routines started with Parallel keep running
        public void Break()
        {
            _stack.Clear();
        }

        #endregion

        #region IEnumerator

        // the last plain value yielded, e.g. null or a WaitForSeconds for a coroutine runner
        public object Current
        {
            get
            {
                return _current;
            }
        }

        // key method, invokes once per frame
        public bool MoveNext()
        {
            _started = true;
            _current = null;

            while (_stack.Count > 0)
            {
                var top = _stack.Peek();

                if (top.MoveNext() == false)
                {
                    _stack.Pop();
                    continue;
                }

                var value = top.Current;

                if (value is Break)
                {
                    _exitValue = ((Break)value).Value;
                    _stack.Clear();
                }
                else if (value is Parallel)
                {
                    var parallel = (Parallel)value;

                    if (parallel.IsStart)
                    {
                        _parallel.Add(parallel.Routine);
                    }
                    else
                    {
                        _parallel.Remove(parallel.Routine);
                    }
                }
                else if (value is IEnumerator)
                {
                    _stack.Push((IEnumerator)value);
                }
                else
                {
                    _current = value;
                    break;
                }
            }

            _parallel.MoveNext();

            return IsFinished == false;
        }

        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
