// Stands in for the Unity engine: Random, a seedable xorshift128 generator so runs repeat.
using System;

namespace UnityEngine
{
    public static partial class Random
    {
        private const int DefaultSeed = 1;

        private static uint s0, s1, s2, s3;
        private static int _seed;

        static Random()
        {
            // This stub always seeds with 1 at startup, unlike Unity, which starts from a random
            // seed.
            InitState(DefaultSeed);
        }

        public static void InitState(int seed)
        {
            _seed = seed;
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        private static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        public static float value { get { return (NextUInt() & 0x7FFFFFu) / 8388607f; } }

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + NextUInt() % (uint)((long)max - min));
            return (int)(min - NextUInt() % (uint)((long)min - max));
        }
    }
}
