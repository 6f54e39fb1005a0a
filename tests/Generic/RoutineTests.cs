/*
 * Checks the routine combinators by driving each IEnumerator by hand with MoveNext and recording
 * what each step writes to a shared log. Steps logs its name and a counter once per yield, so the
 * log order shows how the combinators interleave, and Run counts how many times a routine reported
 * more work.
 */
using System.Collections;
using System.Collections.Generic;
using DRARITEC.Generic.Routines;
using Xunit;

namespace Tests.Generic
{
    public class RoutineTests
    {
        private readonly List<string> _log = new List<string>();

        private IEnumerator Steps(string name, int count)
        {
            for (var i = 1; i <= count; i++)
            {
                _log.Add(name + i);
                yield return null;
            }
        }

        /// <summary>
        /// The result is the number of MoveNext calls that returned true, which is the routine's
        /// step count.
        /// </summary>
        private static int Run(IEnumerator routine)
        {
            var steps = 0;
            while (routine.MoveNext())
            {
                steps++;
            }
            return steps;
        }

        [Fact]
        public void QueueRunsInTurnAndSetSideBySide()
        {
            // The queue runs a and then b, 2 + 1 = 3 steps; the set runs both side by side, so it
            // takes as many steps as its longest member, 2, and logs a1 b1 a2.
            Assert.Equal(3, Run(new RoutinesQueue(Steps("a", 2), Steps("b", 1))));
            Assert.Equal(new[] { "a1", "a2", "b1" }, _log);

            _log.Clear();
            var set = new RoutinesSet(Steps("a", 2), Steps("b", 1));
            Assert.Equal(2, Run(set));
            Assert.Equal(new[] { "a1", "b1", "a2" }, _log);
            // A finished set also reports itself empty.
            Assert.True(set.IsFinished && set.IsEmpty);
        }

        [Fact]
        public void NestedBreakEndsRoutineWithExitValue()
        {
            // Inner yields a nested routine and then a Break carrying 42; the break ends both
            // Inner and Outer, so neither 'never' line runs.
            IEnumerator Inner()
            {
                yield return Steps("n", 1);
                yield return Break.With(42);
                _log.Add("never");
            }
            IEnumerator Outer()
            {
                _log.Add("start");
                yield return Inner();
                _log.Add("never");
            }

            var routine = new Routine(Outer());
            // Asking for the exit value before the routine has run throws.
            Assert.Throws<System.Exception>(() => routine.GetExitValue<int>());
            // Only one MoveNext returns true, the one running the nested n1 step; the break then
            // ends the routine.
            Assert.Equal(1, Run(routine));
            Assert.Equal(new[] { "start", "n1" }, _log);
            Assert.Equal(42, routine.GetExitValue<int>());
            // Execute on a finished routine returns false.
            Assert.False(routine.Execute());
        }

        [Fact]
        public void ParallelRoutinesRunAlongsideUntilStopped()
        {
            var background = new Routine(Steps("p", 10));
            IEnumerator Main()
            {
                yield return Parallel.Start(Steps("q", 3));
                yield return Parallel.Start(background);
                yield return Steps("m", 2);
                yield return Parallel.Stop(background);
            }

            var routine = new Routine(Main());
            // The first MoveNext already runs one step each of m and both parallel routines, with
            // m first.
            Assert.True(routine.MoveNext());
            Assert.Equal(new[] { "m1", "q1", "p1" }, _log);
            // Two more steps report work; by the end q has run all three of its steps, while
            // background stopped at p2 and is never finished.
            Assert.Equal(2, Run(routine));
            Assert.Equal(new[] { "m1", "q1", "p1", "m2", "q2", "p2", "q3" }, _log);
            Assert.True(routine.IsFinished);
            Assert.False(background.IsFinished);
        }
    }
}
