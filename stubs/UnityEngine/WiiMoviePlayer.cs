// Plain stand-in for the console: the movie player.
namespace UnityEngine
{
	/// <summary>The console's movie player. No movie file is read and nothing is shown: a prepared movie
	/// "plays" for kMovieSeconds of game time after Play, or until Stop when it loops.</summary>
	public static class WiiMoviePlayer
	{
		/// <summary>How long every movie plays, in seconds of game time.</summary>
		internal const float kMovieSeconds = 3f;

		private static string mPrepared;
		private static bool mLoop;
		private static bool mPlaying;
		private static float mEndTime;

		/// <summary>Forgets the movie (a new run or a console restart).</summary>
		internal static void Reset()
		{
			mPrepared = null;
			mLoop = mPlaying = false;
		}

		/// <summary>Readies the movie at that path (looping or not) for Play; the last argument, the movie's
		/// start option, is kept by the console's player and unused here.</summary>
		public static void Prepare(string inPath, bool inLoop, int inOption)
		{
			mPrepared = inPath;
			mLoop = inLoop;
			mPlaying = false;
		}

		/// <summary>Plays the prepared movie in that screen rectangle.</summary>
		public static void Play(int inX, int inY, int inWidth, int inHeight)
		{
			if (mPrepared == null)
			{
				Debug.LogError("WiiMoviePlayer.Play: no movie prepared.");
				return;
			}
			mPlaying = true;
			mEndTime = Time.time + kMovieSeconds;
			Debug.Log("Movie " + mPrepared + " plays at " + inX + "," + inY + " " + inWidth + "x" + inHeight + (mLoop ? ", looping." : "."));
		}

		/// <summary>Whether a movie is playing: a looping one until Stop, another until it has run its length.</summary>
		public static bool IsPlaying()
		{
			if (mPlaying && !mLoop && Time.time >= mEndTime) mPlaying = false;
			return mPlaying;
		}

		/// <summary>Stops the movie; the prepared one can be played again.</summary>
		public static void Stop()
		{
			if (IsPlaying()) Debug.Log("Movie " + mPrepared + " stopped.");
			mPlaying = false;
		}
	}
}
