// Plain stand-in for the engine: a collider; there is no physics simulation.
namespace UnityEngine
{
	/// <summary>A collider; there is no physics simulation.</summary>
	public class Collider : Component
	{
	}
}
