// Plain stand-in for the engine: game time, one frame being 1/60 s times the time scale.
namespace UnityEngine
{
	/// <summary>Game time.</summary>
	public static class Time
	{
		/// <summary>Real seconds of one frame.</summary>
		public const float kFrameSeconds = 1f / 60f;
		private static float mTime, mDeltaTime, mRealTime, mFixedTime, mFrameDeltaTime;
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
		/// <summary>The game time of the last physics step.</summary>
		public static float fixedTime { get { return mFixedTime; } }

		internal static void Reset()
		{
			mTime = mDeltaTime = mRealTime = mFixedTime = 0f;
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
			mFrameDeltaTime = mDeltaTime;
		}

		/// <summary>Starts the next physics step if one is due by this frame's game time (one every
		/// fixedDeltaTime, which is deltaTime inside it); false when none is.</summary>
		internal static bool BeginFixedStep()
		{
			if (fixedDeltaTime <= 0f || mFixedTime + fixedDeltaTime > mTime + 1e-5f) return false;
			mFixedTime += fixedDeltaTime;
			mDeltaTime = fixedDeltaTime;
			return true;
		}

		/// <summary>Back to the frame's deltaTime after its physics steps.</summary>
		internal static void EndFixedSteps() { mDeltaTime = mFrameDeltaTime; }
	}
}
