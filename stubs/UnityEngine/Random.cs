// Stand-in for UnityEngine.Random (Unity 4.6): the engine's random numbers.
namespace UnityEngine {
    public sealed class Random {
        /// <summary>
        /// Unity offers Random.seed to replay a sequence, but this stub has no seed to set.
        /// </summary>
        private static System.Random s_Random = new System.Random();

        public static float value {
            get { return s_Random.Next(0x1000001) / (float)0x1000000; }
        }

        public static float Range(float min, float max) {
            float t = value;
            return min * t + (1f - t) * max;
        }

        public static int Range(int min, int max) {
            if (min < max)
                return (int)(min + s_Random.NextInt64((long)max - min));
            if (min > max)
                return (int)(min - s_Random.NextInt64((long)min - max));
            return min;
        }

        public static float RandomRange(float min, float max) {
            return Range(min, max);
        }

        public static int RandomRange(int min, int max) {
            return Range(min, max);
        }
    }
}
