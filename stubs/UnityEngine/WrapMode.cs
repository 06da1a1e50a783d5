// Plain stand-in for the engine: how an animation repeats.
namespace UnityEngine
{
	/// <summary>How an animation repeats.</summary>
	public enum WrapMode
	{
		/// <summary>The clip's or the state's own mode.</summary>
		Default = 0,
		/// <summary>Plays once and stops.</summary>
		Once = 1,
		/// <summary>Starts again at the end.</summary>
		Loop = 2,
		/// <summary>Plays back and forth.</summary>
		PingPong = 4,
		/// <summary>Holds the last frame and keeps playing.</summary>
		ClampForever = 8
	}
}
