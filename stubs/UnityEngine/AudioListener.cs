// Plain stand-in for the engine: the listener, with the global pause and volume.
namespace UnityEngine
{
	/// <summary>The listener; its static pause holds every sound source's clock.</summary>
	public class AudioListener : Behaviour
	{
		private static bool mPause;
		private static float mPauseStart;
		private static float mPausedTotal;

		/// <summary>The global volume, 0 to 1.</summary>
		public static float volume = 1f;

		/// <summary>Whether all sound is paused; sources' clips do not run on while it is.</summary>
		public static bool pause
		{
			get { return mPause; }
			set
			{
				if (value == mPause) return;
				if (value) mPauseStart = Time.time;
				else mPausedTotal += Time.time - mPauseStart;
				mPause = value;
			}
		}

		/// <summary>Game seconds spent paused so far.</summary>
		internal static float PausedSeconds() { return mPausedTotal + (mPause ? Time.time - mPauseStart : 0f); }

		/// <summary>Back to the start state (a new run).</summary>
		internal static void Reset()
		{
			mPause = false;
			mPauseStart = mPausedTotal = 0f;
			volume = 1f;
		}
	}
}
