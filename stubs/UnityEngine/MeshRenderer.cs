// Plain stand-in for the engine: the renderer of a mesh filter's mesh; nothing is drawn.
namespace UnityEngine
{
	/// <summary>Renders the object's mesh; nothing is drawn.</summary>
	public class MeshRenderer : Renderer
	{
	}
}
