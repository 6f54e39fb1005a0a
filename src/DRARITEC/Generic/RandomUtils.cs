using DRARITEC.Generic.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic
{
    /// <summary>
    /// Class containing various random number generation routines.
    /// </summary>
    public static class RandomUtils
    {
		/// <summary>
		/// Random generator that's used thorough.
		/// </summary>
        public static readonly Random Random = new Random();

		/// <summary>
		/// Calls Random.Next().
		/// </summary>
		public static int Next()
        {
            return Random.Next();
        }
		
		/// <summary>
		/// Calls Random.Next(max).
		/// </summary>
		/// <param name="max">The maximum value.</param>
		public static int Next(int max)
		{
			// For positive max the result lies in 0..max-1. A max of 0 throws
			// DivideByZeroException.
			return Next() % max;
		}

		/// <summary>
		/// Calls Random.NextDouble() and returns the value as a float.
		/// </summary>
		public static float NextFloat()
		{
			// The result lies in [0, 1).
			return (float) Random.NextDouble();
		}

		/// <summary>
		/// Calls Random.Next(min, max).
		/// </summary>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		public static int Range(int min, int max)
        {
			// max is exclusive: Range(1, 4) gives 1, 2 or 3. Range(n, n) returns n.
			return Random.Next(min, max);
        }

		/// <summary>
		/// Calls Random.Next(mi, max) and adjusts the value using the custom probability delegate.
		/// </summary>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		/// <param name="prob">The probability delegate.</param>
		public static int Range(int min, int max, Func<int, int> prob)
        {
            return Random.Range(min, max, prob);
        }

		/// <summary>
		/// Calls NextDouble and performs a linear interpolation using the boundaries given.
		/// </summary>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
        public static float Range(float min, float max)
        {
			return Random.Range(min, max);
        }

        /// <summary>
        /// Gets a random enum value.
        /// </summary>
        /// <typeparam name="T">The type of the enum.</typeparam>
        public static T Enum<T>()
        {
            return Random.Enum<T>();
        }

        /// <summary>
        /// Gets a random enum value (with custom probability).
        /// </summary>
        /// <typeparam name="T">The type of the enum.</typeparam>
        /// <param name="prob">Custom probability delegate.</param>
        public static T Enum<T>(Func<T, int> prob)
        {
            return Random.Enum(prob);
        }

        /// <summary>
		/// Get's a random value from a given enumerable collection, where the distribution depends on the weights of given values.
        /// </summary>
        /// <typeparam name="T">The type of the enum.</typeparam>
		/// <param name="weightedValues">Enumerable of value-weight tuples</param>
		/// <returns>The value</returns>
        public static T GetRandomWeightedValue<T>(IEnumerable<Tuple<T, int>> weightedValues)
        {
            // Sums the weights. Weights 3 and 1 give a total of 4 and a pick in 0..3.
            var total = 0;
            var ranges = weightedValues.ToArray();
            for (var i = 0; i < ranges.Length; i++)
            {
				total += ranges[i].Second;
            }

            ranges.Shuffle(); // Statistically guarantee no order-bias

            // With no positive weights, total is 0, Range(0, 0) returns 0, and the lookup falls
            // through to default(T).
            var range = Range(0, total);
            return GetValueForRangeOrDefault(ranges, range);
        }

		/// <summary>
		/// Get's a random value from a given enumerable collection.
		/// </summary>
		/// <typeparam name="T">The type of the enum.</typeparam>
		/// <param name="ranges">Enumerable of value-weight tuples</param>
		/// <param name="value">The value</param>
		/// <returns>The value</returns>
		public static T GetValueForRangeOrDefault<T>(IEnumerable<Tuple<T, int>> ranges, int value)
        {
            // Items without positive weight are dropped, and the rest get consecutive slices.
            // Weights 3 and 1 give [0,3) to the first item and [3,4) to the second.
            var positiveRanges = ranges.Where(t => t.Second > 0).ToList();
            var start = 0;
            for (var i = 0; i < positiveRanges.Count; i++)
            {
                var item = positiveRanges[i].First;
                var sliceStart = start;
				var sliceEnd = start += positiveRanges[i].Second;
				// Each slice includes its lower end only, so every value falls into exactly one
				// slice.
				if (value.IsWithinRange(sliceStart, sliceEnd, MathUtils.IncludeBoundaries.Lower))
                {
                    return item;
                }
            }

            // A value outside [0, sum of weights) returns default(T).
            return default(T);
        }
    }
}
