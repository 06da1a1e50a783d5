// Plain stand-in for the engine: game time, one frame being 1/60 s times the time scale.
namespace UnityEngine
{
	/// <summary>Game time.</summary>
	public static class Time
	{
		/// <summary>Real seconds of one frame.</summary>
		public const float kFrameSeconds = 1f / 60f;
		private static float mTime, mDeltaTime, mRealTime;
		private static int mFrameCount;

		/// <summary>Seconds of game time since the start.</summary>
		public static float time { get { return mTime; } }
		/// <summary>Game seconds of the last frame.</summary>
		public static float deltaTime { get { return mDeltaTime; } }
		/// <summary>Seconds since the start, not scaled.</summary>
		public static float realtimeSinceStartup { get { return mRealTime; } }
		/// <summary>Frames run so far.</summary>
		public static int frameCount { get { return mFrameCount; } }
		/// <summary>How fast game time runs.</summary>
		public static float timeScale = 1f;
		/// <summary>The physics step.</summary>
		public static float fixedDeltaTime = 0.02f;
		/// <summary>The physics step's game time (one a frame here).</summary>
		public static float fixedTime { get { return mTime; } }

		internal static void Reset()
		{
			mTime = mDeltaTime = mRealTime = 0f;
			mFrameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}

		internal static void Advance()
		{
			mFrameCount++;
			mDeltaTime = kFrameSeconds * timeScale;
			mTime += mDeltaTime;
			mRealTime += kFrameSeconds;
		}
	}
}
