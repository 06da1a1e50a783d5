// Plain stand-in for the engine: how a force changes a rigid body's velocity.
namespace UnityEngine
{
	/// <summary>How a force changes a rigid body's velocity.</summary>
	public enum ForceMode
	{
		/// <summary>A force over one physics step, divided by the mass.</summary>
		Force = 0,
		/// <summary>An acceleration over one physics step.</summary>
		Acceleration = 5,
		/// <summary>An instant push, divided by the mass.</summary>
		Impulse = 1,
		/// <summary>An instant change of velocity.</summary>
		VelocityChange = 2
	}
}
