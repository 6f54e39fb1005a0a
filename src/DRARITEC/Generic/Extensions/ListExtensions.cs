using System.Collections.Generic;

namespace DRARITEC.Generic.Extensions
{
    /// <summary>
    /// Random helpers for lists and arrays, drawing from RandomUtils.Random.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Shuffles in place (Fisher-Yates), so every order is equally likely.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = RandomUtils.Random.Next(i + 1);
                var temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }

        /// <summary>
        /// An empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public static T RandomElement<T>(this IList<T> list)
        {
            return list[RandomUtils.Random.Next(list.Count)];
        }
    }
}
