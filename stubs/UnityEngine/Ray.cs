// Plain stand-in for the engine: a half-line from an origin along a direction.
namespace UnityEngine
{
    /// <summary>A ray: an origin and a unit direction.</summary>
    public struct Ray
    {
        private Vector3 m_origin;
        private Vector3 m_direction;

        /// <summary>Makes a ray; the direction is normalized.</summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            m_origin = origin;
            m_direction = direction.normalized;
        }

        /// <summary>Start point.</summary>
        public Vector3 origin { get => m_origin; set => m_origin = value; }
        /// <summary>Unit direction; a value set is normalized.</summary>
        public Vector3 direction { get => m_direction; set => m_direction = value.normalized; }

        /// <summary>The point at the given distance along the ray.</summary>
        public Vector3 GetPoint(float distance) => m_origin + m_direction * distance;

        /// <summary>Formats as "Origin: (x, y, z), Dir: (x, y, z)".</summary>
        public override string ToString() => "Origin: " + m_origin + ", Dir: " + m_direction;
    }
}
