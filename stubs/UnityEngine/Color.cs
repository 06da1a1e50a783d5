// Plain stand-in for the engine: an RGBA colour with float channels.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>An RGBA colour, each channel a float normally in 0..1.</summary>
    public struct Color
    {
        /// <summary>Red channel.</summary>
        public float r;
        /// <summary>Green channel.</summary>
        public float g;
        /// <summary>Blue channel.</summary>
        public float b;
        /// <summary>Alpha (opacity) channel.</summary>
        public float a;

        /// <summary>Makes a colour from its four channels.</summary>
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>Makes an opaque colour (alpha 1).</summary>
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        /// <summary>Opaque black (0, 0, 0, 1).</summary>
        public static Color black => new Color(0f, 0f, 0f, 1f);
        /// <summary>Opaque white (1, 1, 1, 1).</summary>
        public static Color white => new Color(1f, 1f, 1f, 1f);
        /// <summary>Opaque red (1, 0, 0, 1).</summary>
        public static Color red => new Color(1f, 0f, 0f, 1f);
        /// <summary>Opaque green (0, 1, 0, 1).</summary>
        public static Color green => new Color(0f, 1f, 0f, 1f);
        /// <summary>Opaque blue (0, 0, 1, 1).</summary>
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        /// <summary>Opaque yellow (1, 0.92, 0.016, 1), the engine's slightly warm yellow.</summary>
        public static Color yellow => new Color(1f, 0.92f, 0.016f, 1f);

        /// <summary>Channel-wise blend from a to b by t, with t clamped to 0..1.</summary>
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        /// <summary>Formats as "RGBA(r, g, b, a)" with three decimals.</summary>
        public override string ToString() =>
            "RGBA(" + r.ToString("F3", CultureInfo.InvariantCulture) + ", " + g.ToString("F3", CultureInfo.InvariantCulture) + ", "
            + b.ToString("F3", CultureInfo.InvariantCulture) + ", " + a.ToString("F3", CultureInfo.InvariantCulture) + ")";
    }
}
