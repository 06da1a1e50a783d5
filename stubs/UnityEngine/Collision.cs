// Plain stand-in for the engine: what a collision message tells; none is sent, as nothing is simulated.
namespace UnityEngine
{
	/// <summary>What a collision message tells (none is sent, as nothing is simulated).</summary>
	public class Collision
	{
		/// <summary>Where the bodies touch.</summary>
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
		/// <summary>The other collider.</summary>
		public Collider collider { get; internal set; }
		/// <summary>How fast the two bodies met.</summary>
		public Vector3 relativeVelocity { get; internal set; }
		/// <summary>The other collider's object.</summary>
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
