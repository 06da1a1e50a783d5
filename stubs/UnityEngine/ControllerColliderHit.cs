// Plain stand-in for the engine: what a character controller hit in a move; none is sent, as nothing collides.
namespace UnityEngine
{
	/// <summary>What a character controller hit in a move (none is sent, as nothing collides).</summary>
	public class ControllerColliderHit
	{
		/// <summary>The controller that moved.</summary>
		public CharacterController controller { get; internal set; }
		/// <summary>The collider it hit.</summary>
		public Collider collider { get; internal set; }
		/// <summary>The direction of the move.</summary>
		public Vector3 moveDirection { get; internal set; }
		/// <summary>Where it hit, in world space.</summary>
		public Vector3 point { get; internal set; }
		/// <summary>The surface normal there.</summary>
		public Vector3 normal { get; internal set; }
		/// <summary>The hit collider's rigid body, or null.</summary>
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		/// <summary>The hit collider's transform.</summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		/// <summary>The hit collider's object.</summary>
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
