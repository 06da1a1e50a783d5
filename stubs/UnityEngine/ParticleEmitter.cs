// Plain stand-in for the engine: a particle emitter; nothing is drawn.
namespace UnityEngine
{
	/// <summary>A particle emitter; nothing is drawn.</summary>
	public class ParticleEmitter : Component
	{
	}
}
