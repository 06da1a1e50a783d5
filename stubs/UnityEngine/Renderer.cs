// Plain stand-in for the engine: a renderer; nothing is drawn.
namespace UnityEngine
{
	/// <summary>A renderer; nothing is drawn.</summary>
	public class Renderer : Component
	{
	}
}
