using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Extensions
{
    public static class RandomExtensions
    {
        /// <summary>
        /// max is exclusive, and Range(n, n) returns n, as Random.Next does.
        /// </summary>
        public static int Range(this Random random, int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>
        /// Picks from min..max-1, each value weighted by prob(value). Values without positive
        /// weight are never picked; with no positive weight at all the result is 0.
        /// </summary>
        public static int Range(this Random random, int min, int max, Func<int, int> prob)
        {
            return random.Weighted(Enumerable.Range(min, Math.Max(max - min, 0)), prob);
        }

        /// <summary>
        /// Linear interpolation from min towards max by NextDouble, so max itself is never returned.
        /// </summary>
        public static float Range(this Random random, float min, float max)
        {
            return min + (float) random.NextDouble() * (max - min);
        }

        public static T Enum<T>(this Random random)
        {
            var values = System.Enum.GetValues(typeof(T));
            return (T) values.GetValue(random.Next(values.Length));
        }

        /// <summary>
        /// Each enum value is weighted by prob(value), as in Range with a probability delegate.
        /// </summary>
        public static T Enum<T>(this Random random, Func<T, int> prob)
        {
            return random.Weighted(System.Enum.GetValues(typeof(T)).Cast<T>(), prob);
        }

        private static T Weighted<T>(this Random random, IEnumerable<T> values, Func<T, int> prob)
        {
            var weighted = values.Select(v => new Tuple<T, int>(v, prob(v))).ToList();
            var total = weighted.Where(t => t.Second > 0).Sum(t => t.Second);
            return RandomUtils.GetValueForRangeOrDefault(weighted, random.Next(0, total));
        }
    }
}
