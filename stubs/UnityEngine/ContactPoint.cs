// Plain stand-in for the engine: one point where two colliders touch.
namespace UnityEngine
{
	/// <summary>One point where two colliders touch.</summary>
	public struct ContactPoint
	{
		/// <summary>The point, in world space.</summary>
		public Vector3 point { get; internal set; }
		/// <summary>The surface normal there.</summary>
		public Vector3 normal { get; internal set; }
	}
}
