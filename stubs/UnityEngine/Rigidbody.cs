// Plain stand-in for the engine: a rigid body; there is no physics simulation.
namespace UnityEngine
{
	/// <summary>A rigid body; there is no physics simulation.</summary>
	public class Rigidbody : Component
	{
	}
}
