// Plain stand-in for the engine: an animation; art is not shipped, so a clip is a blank placeholder with a length.
namespace UnityEngine
{
	/// <summary>An animation clip (no curves): its length and wrap mode.</summary>
	public class AnimationClip : Object
	{
		internal float mLength = 1f;

		/// <summary>Seconds the clip runs: what the level gives it, else 1.</summary>
		public float length { get { return mLength; } }
		/// <summary>How the clip repeats.</summary>
		public WrapMode wrapMode = WrapMode.Default;
	}
}
