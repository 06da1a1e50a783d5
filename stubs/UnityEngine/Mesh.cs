// Plain stand-in for the engine: a mesh; only its vertices are kept.
namespace UnityEngine
{
	/// <summary>A mesh: its vertices (art is not shipped, so a named mesh has none).</summary>
	public class Mesh : Object
	{
		private Vector3[] mVertices = new Vector3[0];

		/// <summary>An empty mesh.</summary>
		public Mesh() { }

		/// <summary>The vertices; get and set copy the array, as the engine does.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])mVertices.Clone(); }
			set { mVertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		/// <summary>How many vertices.</summary>
		public int vertexCount { get { return mVertices.Length; } }

		/// <summary>A copy of the mesh, named as the engine names an instance.</summary>
		internal Mesh Copy()
		{
			Mesh copy = new Mesh();
			copy.name = name + " Instance";
			copy.mVertices = (Vector3[])mVertices.Clone();
			return copy;
		}
	}
}
