// Plain stand-in for the engine: a projector (a texture cast onto the scene); nothing is drawn.
namespace UnityEngine
{
	/// <summary>A projector; nothing is drawn.</summary>
	public class Projector : Behaviour
	{
		/// <summary>The material it would project.</summary>
		public Material material;
	}
}
