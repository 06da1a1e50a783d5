// Plain stand-in for the engine: the renderer of an emitter's particles; nothing is drawn.
namespace UnityEngine
{
	/// <summary>Renders the object's particles; nothing is drawn.</summary>
	public class ParticleRenderer : Renderer
	{
	}
}
