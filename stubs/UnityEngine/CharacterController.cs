// Plain stand-in for the engine: a character's capsule that moves with no collisions.
namespace UnityEngine
{
	/// <summary>A character's capsule; Move moves the transform, as nothing collides.</summary>
	public class CharacterController : Collider
	{
		/// <summary>The capsule's height.</summary>
		public float height = 2f;
		/// <summary>The capsule's radius.</summary>
		public float radius = 0.5f;
		/// <summary>Whether other bodies would collide with it.</summary>
		public bool detectCollisions = true;

		/// <summary>Whether the last move ended on ground: never, as there is nothing to stand on.</summary>
		public bool isGrounded { get { return false; } }

		/// <summary>Moves the transform by the motion; nothing is hit.</summary>
		public CollisionFlags Move(Vector3 inMotion)
		{
			transform.position = transform.position + inMotion;
			return CollisionFlags.None;
		}
	}
}
