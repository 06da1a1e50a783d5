// Plain stand-in for the engine: a camera; nothing is drawn.
namespace UnityEngine
{
	/// <summary>A camera; nothing is drawn.</summary>
	public class Camera : Behaviour
	{
	}
}
