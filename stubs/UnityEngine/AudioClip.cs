// Plain stand-in for the engine: a sound; art is not shipped, so a clip is a blank placeholder with a length.
namespace UnityEngine
{
	/// <summary>A sound clip (silent): only its length is kept.</summary>
	public class AudioClip : Object
	{
		internal float mLength;

		/// <summary>Seconds the clip plays: what the level gives it, else 0.</summary>
		public float length { get { return mLength; } }
	}
}
