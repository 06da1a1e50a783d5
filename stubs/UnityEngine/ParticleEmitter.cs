// Plain stand-in for the engine: a particle emitter; no particles are made.
namespace UnityEngine
{
	/// <summary>A particle emitter; no particles are made.</summary>
	public class ParticleEmitter : Component
	{
		/// <summary>Whether it would be emitting.</summary>
		public bool emit = true;
	}
}
