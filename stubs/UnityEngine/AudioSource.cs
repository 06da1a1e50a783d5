// Plain stand-in for the engine: a sound source; no sound is made.
namespace UnityEngine
{
	/// <summary>A sound source; no sound is made.</summary>
	public class AudioSource : Behaviour
	{
	}
}
