// Plain stand-in for the engine: the physics world's settings and queries; there is no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The physics world's settings and queries; colliders have no shape, so rays hit nothing.</summary>
	public static class Physics
	{
		private static readonly HashSet<KeyValuePair<Collider, Collider>> mIgnored = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>Gravity, in world units a second squared.</summary>
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>Makes the two colliders ignore each other.</summary>
		public static void IgnoreCollision(Collider inA, Collider inB) { IgnoreCollision(inA, inB, true); }

		/// <summary>Makes the two colliders ignore each other, or not.</summary>
		public static void IgnoreCollision(Collider inA, Collider inB, bool inIgnore)
		{
			if (inA == null || inB == null) { Debug.LogError("IgnoreCollision: a collider is missing."); return; }
			KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(inA, inB);
			KeyValuePair<Collider, Collider> back = new KeyValuePair<Collider, Collider>(inB, inA);
			if (inIgnore) mIgnored.Add(pair);
			else { mIgnored.Remove(pair); mIgnored.Remove(back); }
		}

		/// <summary>Whether the two colliders were told to ignore each other.</summary>
		internal static bool Ignores(Collider inA, Collider inB)
		{
			return mIgnored.Contains(new KeyValuePair<Collider, Collider>(inA, inB)) || mIgnored.Contains(new KeyValuePair<Collider, Collider>(inB, inA));
		}

		/// <summary>Casts a ray: nothing has a shape, so it hits nothing (false).</summary>
		public static bool Raycast(Vector3 inOrigin, Vector3 inDirection, float inDistance) { return false; }

		/// <summary>Casts a ray: nothing has a shape, so it hits nothing (false).</summary>
		public static bool Raycast(Vector3 inOrigin, Vector3 inDirection, out RaycastHit outHit, float inDistance) { outHit = new RaycastHit(); return false; }

		/// <summary>Casts a ray against a layer mask: nothing has a shape, so it hits nothing (false).</summary>
		public static bool Raycast(Vector3 inOrigin, Vector3 inDirection, out RaycastHit outHit, float inDistance, int inLayerMask) { outHit = new RaycastHit(); return false; }

		/// <summary>Casts a ray: nothing has a shape, so it hits nothing (false).</summary>
		public static bool Raycast(Ray inRay, out RaycastHit outHit, float inDistance) { outHit = new RaycastHit(); return false; }

		/// <summary>Back to the start state (a new run).</summary>
		internal static void Reset()
		{
			mIgnored.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}
	}
}
