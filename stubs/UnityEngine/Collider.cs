// Plain stand-in for the engine: a collider's values; there is no shape and no physics simulation.
namespace UnityEngine
{
	/// <summary>A collider's values; it has no shape, so nothing collides with it and rays miss it.</summary>
	public class Collider : Component
	{
		/// <summary>Whether it would be a trigger rather than solid.</summary>
		public bool isTrigger;
		/// <summary>Whether it would collide.</summary>
		public bool enabled = true;
		[SerializeField] private PhysicMaterial mMaterial;
		private bool mOwned;

		/// <summary>The surface material, shared with whoever else uses it.</summary>
		public PhysicMaterial sharedMaterial
		{
			get { return mMaterial; }
			set { mOwned = mOwned && ReferenceEquals(mMaterial, value); mMaterial = value; }
		}

		/// <summary>The surface material as this collider's own copy (made on first get, from the shared one or the default).</summary>
		public PhysicMaterial material
		{
			get
			{
				if (!mOwned)
				{
					PhysicMaterial source = mMaterial ?? new PhysicMaterial("Default");
					mMaterial = new PhysicMaterial(source);
					mMaterial.name = source.name + " (Instance)";
					mOwned = true;
				}
				return mMaterial;
			}
			set { sharedMaterial = value; }
		}

		/// <summary>The rigid body on this object or the nearest parent, or null.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		/// <summary>Casts a ray at this collider: it has no shape, so the ray misses (false).</summary>
		public bool Raycast(Ray inRay, out RaycastHit outHit, float inDistance)
		{
			outHit = new RaycastHit();
			return false;
		}
	}
}
