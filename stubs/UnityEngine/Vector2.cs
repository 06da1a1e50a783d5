// Plain stand-in for the engine: a 2D vector of floats (screen points, texture offsets, sizes).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A 2D vector with float components.</summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        /// <summary>X component.</summary>
        public float x;
        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Makes a vector from its two components.</summary>
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        /// <summary>Length of the vector.</summary>
        public float magnitude => (float)Math.Sqrt((double)x * x + (double)y * y);

        /// <summary>Squared length of the vector.</summary>
        public float sqrMagnitude => x * x + y * y;

        /// <summary>Dot product of two vectors.</summary>
        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        /// <summary>Component-wise sum.</summary>
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        /// <summary>Component-wise difference.</summary>
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        /// <summary>Scales by a number.</summary>
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        /// <summary>Divides by a number.</summary>
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        /// <summary>True when the vectors are nearly equal (squared distance below 1e-10).</summary>
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
        /// <summary>True when the vectors are not nearly equal.</summary>
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        /// <summary>Makes a Vector3 with z = 0.</summary>
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        /// <summary>Makes a Vector2 from the x and y of a Vector3.</summary>
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        /// <summary>Exact component-wise equality.</summary>
        public bool Equals(Vector2 other) => x.Equals(other.x) && y.Equals(other.y);
        /// <summary>Exact component-wise equality with a boxed Vector2.</summary>
        public override bool Equals(object obj) => obj is Vector2 v && Equals(v);
        /// <summary>Hash of the components.</summary>
        public override int GetHashCode() => HashCode.Combine(x, y);

        /// <summary>Formats as "(x, y)" with one decimal.</summary>
        public override string ToString() => ToString("F1");
        /// <summary>Formats as "(x, y)" with the given number format.</summary>
        public string ToString(string format) =>
            "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ")";
    }
}
