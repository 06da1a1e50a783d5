// Plain stand-in for the engine: what a ray cast hit.
namespace UnityEngine
{
    /// <summary>Result of a ray cast: where the ray met a surface, the surface normal there and how far along the ray.</summary>
    public struct RaycastHit
    {
        /// <summary>World point where the ray hit.</summary>
        public Vector3 point { get; set; }
        /// <summary>Surface normal at the hit point.</summary>
        public Vector3 normal { get; set; }
        /// <summary>Distance from the ray's origin to the hit point.</summary>
        public float distance { get; set; }
    }
}
