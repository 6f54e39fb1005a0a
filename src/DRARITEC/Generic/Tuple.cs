/*
 * Holds a pair or a triple of values that cannot change: they are set only through the
 * constructors, and the private setters keep them fixed afterwards.
 */
namespace DRARITEC.Generic
{
    // it has the same functionality as System.Tuple
    public class Tuple<T1, T2>
    {
        public Tuple(T1 item1, T2 item2)
        {
            this.First  = item1;
            this.Second = item2;
        }

        public T1 First
        {
            get;
            private set;
        }

        public T2 Second
        {
            get;
            private set;
        }
    }

    // it has the same functionality as System.Tuple
    public class Tuple<T1, T2, T3>
    {
        /// <summary>
        /// Leaves each item at its type's default, for example 0, null and false for int, string
        /// and bool.
        /// </summary>
        public Tuple()
        {
            this.First  = default(T1);
            this.Second = default(T2);
            this.Third  = default(T3);
        }

        public Tuple(T1 item1, T2 item2, T3 item3)
        {
            this.First  = item1;
            this.Second = item2;
            this.Third  = item3;
        }

        public T1 First
        {
            get;
            private set;
        }

        public T2 Second
        {
            get;
            private set;
        }

        public T3 Third
        {
            get;
            private set;
        }
    }
}
