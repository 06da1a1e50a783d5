// Plain stand-in for the engine: float maths helpers and constants.
using System;

namespace UnityEngine
{
    /// <summary>Float maths helpers and constants.</summary>
    public static class Mathf
    {
        /// <summary>Positive infinity (e.g. an unlimited ray length).</summary>
        public const float Infinity = float.PositiveInfinity;
        /// <summary>Degrees to radians factor.</summary>
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        /// <summary>Radians to degrees factor.</summary>
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        /// <summary>Sine of an angle in radians.</summary>
        public static float Sin(float f) => (float)Math.Sin(f);
        /// <summary>Cosine of an angle in radians.</summary>
        public static float Cos(float f) => (float)Math.Cos(f);
        /// <summary>Angle in radians whose tangent is y / x, in -pi..pi.</summary>
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        /// <summary>Square root.</summary>
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        /// <summary>Absolute value.</summary>
        public static float Abs(float f) => Math.Abs(f);
        /// <summary>Absolute value.</summary>
        public static int Abs(int value) => Math.Abs(value);
        /// <summary>Smaller of two values.</summary>
        public static float Min(float a, float b) => a < b ? a : b;
        /// <summary>Smaller of two values.</summary>
        public static int Min(int a, int b) => a < b ? a : b;
        /// <summary>Larger of two values.</summary>
        public static float Max(float a, float b) => a > b ? a : b;
        /// <summary>The larger of two integers.</summary>
        public static int Max(int a, int b) => a > b ? a : b;
        /// <summary>Largest integer value not above f.</summary>
        public static float Floor(float f) => (float)Math.Floor(f);
        /// <summary>Largest integer not above f.</summary>
        public static int FloorToInt(float f) => (int)Math.Floor(f);

        /// <summary>value limited to min..max.</summary>
        public static float Clamp(float value, float min, float max) => value < min ? min : (value > max ? max : value);
        /// <summary>value limited to 0..1.</summary>
        public static float Clamp01(float value) => value < 0f ? 0f : (value > 1f ? 1f : value);

        /// <summary>From a to b by t, with t clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        /// <summary>Where value lies between a and b, as 0..1 (clamped; 0 when a equals b).</summary>
        public static float InverseLerp(float a, float b, float value) =>
            a != b ? Clamp01((value - a) / (b - a)) : 0f;

        /// <summary>t wrapped into 0..length (0 included, length excluded), e.g. for looping time.</summary>
        public static float Repeat(float t, float length) =>
            length == 0f ? 0f : t - (float)Math.Floor(t / length) * length;
    }
}
