// Plain stand-in for the engine: which other animations Play and CrossFade stop.
namespace UnityEngine
{
	/// <summary>Which other animations Play and CrossFade stop.</summary>
	public enum PlayMode
	{
		/// <summary>The others of the same layer.</summary>
		StopSameLayer = 0,
		/// <summary>All the others.</summary>
		StopAll = 4
	}
}
