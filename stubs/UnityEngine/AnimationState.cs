// Plain stand-in for the engine: one clip's state inside an Animation (time, speed, weight, layer, wrap mode).
using System;

namespace UnityEngine
{
	/// <summary>One clip's state in an Animation; its time advances with game time, read lazily from Time.time.</summary>
	public class AnimationState : TrackedReference
	{
		internal readonly Animation mAnimation;
		internal AnimationClip mClip;
		internal string mName;
		/// <summary>For a queued copy: the state it was copied from.</summary>
		internal AnimationState mQueuedFrom;
		/// <summary>A queued copy that has not started yet.</summary>
		internal bool mWaiting;
		internal float mQueueFade;
		internal PlayMode mQueuePlayMode;
		internal float mTime;
		internal float mSpeed = 1f;
		internal float mWeight;
		internal float mTargetWeight;
		internal float mFadeRate;
		internal bool mFading;
		internal bool mStopWhenFaded;
		internal bool mEnabled;
		internal int mLayer;
		internal WrapMode mWrapMode;

		internal AnimationState(Animation inAnimation, AnimationClip inClip, string inName, WrapMode inWrapMode)
		{
			mAnimation = inAnimation;
			mClip = inClip;
			mName = inName;
			mWrapMode = inWrapMode;
		}

		/// <summary>Seconds into the clip; it keeps growing past the length for modes that do not stop (the pose wraps, the value does not).</summary>
		public float time { get { mAnimation.Sync(); return mTime; } set { mAnimation.Sync(); mTime = value; } }
		/// <summary>The time as a fraction of the clip's length (1 is the end).</summary>
		public float normalizedTime
		{
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}
		/// <summary>How fast the time runs (1 is normal, negative runs backwards).</summary>
		public float speed { get { return mSpeed; } set { mAnimation.Sync(); mSpeed = value; } }
		/// <summary>The blend weight; cross-fades move it over time.</summary>
		public float weight { get { mAnimation.Sync(); return mWeight; } set { mAnimation.Sync(); mWeight = value; mFading = false; } }
		/// <summary>The layer: Play and CrossFade stop or fade the other states of the same layer.</summary>
		public int layer { get { return mLayer; } set { mAnimation.Sync(); mLayer = value; } }
		/// <summary>Whether the state is playing; switching it on plays it from its current time.</summary>
		public bool enabled
		{
			get { mAnimation.Sync(); return mEnabled; }
			set
			{
				mAnimation.Sync();
				if (value) { mEnabled = true; mWaiting = false; }
				else { mEnabled = false; mFading = false; mStopWhenFaded = false; }
			}
		}
		/// <summary>What happens at the end: Once (and Default) stops and rewinds, Loop and PingPong go on, ClampForever holds the last frame and keeps playing.</summary>
		public WrapMode wrapMode { get { return mWrapMode; } set { mAnimation.Sync(); mWrapMode = value; } }
		/// <summary>The state's name (the clip's name, or the name it was added under).</summary>
		public string name { get { return mName; } set { mName = value; } }
		/// <summary>The clip's length in seconds.</summary>
		public float length { get { return mClip != null ? mClip.length : 0f; } }
		/// <summary>The clip the state plays.</summary>
		public AnimationClip clip { get { return mClip; } }

		/// <summary>Whether the state stops by itself at the clip's end.</summary>
		internal bool StopsAtEnd { get { return mWrapMode == WrapMode.Once || mWrapMode == WrapMode.Default; } }

		/// <summary>Game seconds until a state that stops at the end gets there; infinity for the others.</summary>
		internal float SecondsToEnd()
		{
			if (!StopsAtEnd || mSpeed == 0f) return float.PositiveInfinity;
			return Math.Max(0f, mSpeed > 0f ? (length - mTime) / mSpeed : mTime / -mSpeed);
		}

		/// <summary>Whether a state that stops at the end has got there.</summary>
		internal bool AtEnd()
		{
			if (!StopsAtEnd) return false;
			return mSpeed > 0f ? mTime >= length - 1e-5f : mSpeed < 0f && mTime <= 1e-5f;
		}

		/// <summary>Game seconds until the running fade reaches its target; infinity when none runs.</summary>
		internal float SecondsToFaded()
		{
			return mFading && mFadeRate > 0f ? Math.Abs(mTargetWeight - mWeight) / mFadeRate : float.PositiveInfinity;
		}

		/// <summary>Starts a fade of the weight to the target over the seconds; a fade to 0 may stop the state when done.</summary>
		internal void FadeTo(float inTarget, float inSeconds, bool inStopWhenFaded)
		{
			mStopWhenFaded = inStopWhenFaded;
			if (inSeconds <= 0f || mWeight == inTarget) { mWeight = inTarget; mFading = false; return; }
			mTargetWeight = inTarget;
			mFadeRate = Math.Abs(inTarget - mWeight) / inSeconds;
			mFading = true;
		}

		/// <summary>Moves time and weight on by that many game seconds.</summary>
		internal void Step(float inSeconds)
		{
			mTime += inSeconds * mSpeed;
			if (!mFading) return;
			float change = mFadeRate * inSeconds;
			if (Math.Abs(mTargetWeight - mWeight) <= change + 1e-6f) { mWeight = mTargetWeight; mFading = false; }
			else mWeight += Math.Sign(mTargetWeight - mWeight) * change;
		}

		/// <summary>Stops and rewinds the state.</summary>
		internal void Reset()
		{
			mEnabled = false;
			mWaiting = false;
			mTime = 0f;
			mWeight = 0f;
			mFading = false;
			mStopWhenFaded = false;
		}
	}
}
