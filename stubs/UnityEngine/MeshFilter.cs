// Plain stand-in for the engine: holds the object's mesh.
namespace UnityEngine
{
	/// <summary>Holds the object's mesh; mesh gives this object's own copy, made on first get as the engine does.</summary>
	public class MeshFilter : Component
	{
		[SerializeField] private Mesh mMesh;
		private bool mOwned;

		/// <summary>The mesh, shared with whoever else uses it.</summary>
		public Mesh sharedMesh
		{
			get { return mMesh; }
			set { mOwned = mOwned && ReferenceEquals(mMesh, value); mMesh = value; }
		}

		/// <summary>The mesh as this object's own copy (made from the shared one on first get).</summary>
		public Mesh mesh
		{
			get
			{
				if (mMesh != null && !mOwned) { mMesh = mMesh.Copy(); mOwned = true; }
				return mMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
