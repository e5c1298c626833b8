// Stand-in for Unity's Random (UnityEngine): a seeded System.Random, so a run with InitState(seed) is reproducible (the seed
// outlives EngineHost.Reset, like Unity's across scene loads).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // max exclusive (unless min == max)
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return rng.Next(min, max);
        }

        // both ends inclusive
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static float value
        {
            get { return (float)(rng.Next(0, 16777217) / 16777216.0); }
        }
    }
}
