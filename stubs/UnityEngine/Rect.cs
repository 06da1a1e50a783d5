// Plain stand-in for the engine: a 2D rectangle in screen (GUI) coordinates.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A rectangle given by its corner (x, y) and its width and height; in GUI space y grows downwards.</summary>
    public struct Rect
    {
        /// <summary>Left edge.</summary>
        public float x;
        /// <summary>Top edge (GUI space).</summary>
        public float y;
        /// <summary>Width.</summary>
        public float width;
        /// <summary>Height.</summary>
        public float height;

        /// <summary>Makes a rectangle from its corner and size.</summary>
        public Rect(float left, float top, float width, float height)
        {
            x = left; y = top; this.width = width; this.height = height;
        }

        /// <summary>Lowest x; setting it moves the left edge and keeps the right edge.</summary>
        public float xMin { get => x; set { float r = xMax; x = value; width = r - x; } }
        /// <summary>Highest x (x + width); setting it moves the right edge.</summary>
        public float xMax { get => x + width; set => width = value - x; }
        /// <summary>Lowest y; setting it moves that edge and keeps the other.</summary>
        public float yMin { get => y; set { float b = yMax; y = value; height = b - y; } }
        /// <summary>Highest y (y + height); setting it moves that edge.</summary>
        public float yMax { get => y + height; set => height = value - y; }

        /// <summary>True when the point lies inside: min edges included, max edges excluded.</summary>
        public bool Contains(Vector2 point) =>
            point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;

        /// <summary>Formats as "(x:0.00, y:0.00, width:0.00, height:0.00)".</summary>
        public override string ToString() =>
            "(x:" + x.ToString("F2", CultureInfo.InvariantCulture) + ", y:" + y.ToString("F2", CultureInfo.InvariantCulture)
            + ", width:" + width.ToString("F2", CultureInfo.InvariantCulture) + ", height:" + height.ToString("F2", CultureInfo.InvariantCulture) + ")";
    }
}
