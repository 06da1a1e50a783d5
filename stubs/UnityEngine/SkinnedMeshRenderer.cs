// Plain stand-in for the engine: the renderer of a skinned mesh; nothing is drawn.
namespace UnityEngine
{
	/// <summary>Renders a mesh bent by bones; nothing is drawn.</summary>
	public class SkinnedMeshRenderer : Renderer
	{
		/// <summary>The mesh.</summary>
		public Mesh sharedMesh;
		/// <summary>The bones that bend it.</summary>
		public Transform[] bones = new Transform[0];
	}
}
