// Plain stand-in for the engine: a sound source; no sound is made, but a played clip lasts its length in game time.
namespace UnityEngine
{
	/// <summary>A sound source; no sound is made. A played clip is playing for its length in game time (a looping one until stopped), read lazily from Time.time.</summary>
	public class AudioSource : Behaviour
	{
		/// <summary>The clip that Play plays.</summary>
		public AudioClip clip;
		/// <summary>The volume, 0 to 1.</summary>
		public float volume = 1f;
		/// <summary>How fast the sound fades with distance.</summary>
		public float rolloffFactor = 1f;
		/// <summary>Whether the engine would play the clip when the object wakes (kept, not acted on).</summary>
		public bool playOnAwake = true;
		[SerializeField] private bool mLoop;
		[SerializeField] private float mPitch = 1f;
		private AudioClip mPlayingClip;
		private bool mPlaying;
		private bool mPaused;
		private float mPosition;
		private float mLastClock;

		/// <summary>Whether the clip starts again at its end.</summary>
		public bool loop { get { return mLoop; } set { Advance(); mLoop = value; } }
		/// <summary>The playback rate (1 is normal).</summary>
		public float pitch { get { return mPitch; } set { Advance(); mPitch = value; } }
		/// <summary>Whether the clip is playing (not when paused).</summary>
		public bool isPlaying { get { Advance(); return mPlaying && !mPaused; } }
		/// <summary>Seconds into the playing clip.</summary>
		public float time
		{
			get { Advance(); return mPlaying ? mPosition : 0f; }
			set { Advance(); mPosition = Mathf.Max(0f, value); Advance(); }
		}

		/// <summary>Plays the clip from the start, or goes on after Pause.</summary>
		public void Play()
		{
			Advance();
			if (mPlaying && mPaused && ReferenceEquals(mPlayingClip, clip)) { mPaused = false; return; }
			mPaused = false;
			mPlayingClip = clip;
			mPosition = 0f;
			mPlaying = clip != null;
			mLastClock = Clock();
			Advance();
		}

		/// <summary>Stops and rewinds.</summary>
		public void Stop()
		{
			mPlaying = false;
			mPaused = false;
			mPosition = 0f;
		}

		/// <summary>Holds the clip where it is until Play.</summary>
		public void Pause()
		{
			Advance();
			if (mPlaying) mPaused = true;
		}

		/// <summary>Plays the clip once at the point: a temporary object with a source, destroyed after the clip's length.</summary>
		public static void PlayClipAtPoint(AudioClip inClip, Vector3 inPosition) { PlayClipAtPoint(inClip, inPosition, 1f); }

		/// <summary>Plays the clip once at the point at the volume: a temporary object with a source, destroyed after the clip's length.</summary>
		public static void PlayClipAtPoint(AudioClip inClip, Vector3 inPosition, float inVolume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = inPosition;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = inClip;
			source.volume = inVolume;
			source.Play();
			Object.Destroy(go, inClip != null ? inClip.length : 0f);
		}

		/// <summary>The sound clock: game time less the time the listener was paused.</summary>
		private static float Clock() { return Time.time - AudioListener.PausedSeconds(); }

		/// <summary>Moves the position on to the sound clock; a clip that is not looping stops at its end.</summary>
		private void Advance()
		{
			float now = Clock();
			float elapsed = now - mLastClock;
			mLastClock = now;
			if (!mPlaying || mPaused) return;
			float length = mPlayingClip != null ? mPlayingClip.length : 0f;
			if (elapsed > 0f) mPosition += elapsed * Mathf.Abs(mPitch);
			if (mPosition < length) return;
			if (mLoop) { mPosition = length > 0f ? mPosition % length : 0f; return; }
			mPlaying = false;
			mPosition = 0f;
		}
	}
}
