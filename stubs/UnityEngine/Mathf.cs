// Stand-in for UnityEngine.Mathf (Unity 4.6): the float maths helpers with Unity's behaviour.
using System;

namespace UnityEngine {
    public struct Mathf {
        public const float PI = 3.14159274f;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = 0.0174532924f;
        public const float Rad2Deg = 57.29578f;

        public static float Sin(float f) {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f) {
            return (float)Math.Cos(f);
        }

        public static float Tan(float f) {
            return (float)Math.Tan(f);
        }

        public static float Atan2(float y, float x) {
            return (float)Math.Atan2(y, x);
        }

        public static float Sqrt(float f) {
            return (float)Math.Sqrt(f);
        }

        public static float Abs(float f) {
            return Math.Abs(f);
        }

        public static int Abs(int value) {
            return Math.Abs(value);
        }

        public static float Min(float a, float b) {
            return a < b ? a : b;
        }

        public static int Min(int a, int b) {
            return a < b ? a : b;
        }

        public static float Max(float a, float b) {
            return a > b ? a : b;
        }

        public static int Max(int a, int b) {
            return a > b ? a : b;
        }

        public static float Round(float f) {
            return (float)Math.Round(f);
        }

        public static int RoundToInt(float f) {
            return (int)Math.Round(f);
        }

        public static float Clamp(float value, float min, float max) {
            if (value < min)
                value = min;
            else if (value > max)
                value = max;
            return value;
        }

        public static int Clamp(int value, int min, int max) {
            if (value < min)
                value = min;
            else if (value > max)
                value = max;
            return value;
        }

        public static float Clamp01(float value) {
            if (value < 0f)
                return 0f;
            if (value > 1f)
                return 1f;
            return value;
        }

        public static float Lerp(float from, float to, float t) {
            return from + (to - from) * Clamp01(t);
        }

        public static float LerpAngle(float a, float b, float t) {
            float delta = Repeat(b - a, 360f);
            if (delta > 180f)
                delta -= 360f;
            return a + delta * Clamp01(t);
        }

        public static float Repeat(float t, float length) {
            return t - (float)Math.Floor(t / length) * length;
        }

        public static bool Approximately(float a, float b) {
            return Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), float.Epsilon * 8f);
        }
    }
}
