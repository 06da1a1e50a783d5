// Plain stand-in for the engine: an object's animations, a state a clip, whose time advances with game time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An object's animations: a state a clip; Play, CrossFade and queues; time read lazily from Time.time.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		private const string kQueuedSuffix = " - Queued Clone";

		/// <summary>The clips, a state each (the level fills it by name; "name:seconds" gives a placeholder its length).</summary>
		public AnimationClip[] clips = new AnimationClip[0];
		/// <summary>Whether the default clip plays when the object wakes.</summary>
		public bool playAutomatically = true;
		[SerializeField] private AnimationClip mClip;
		[SerializeField] private WrapMode mWrapMode = WrapMode.Default;
		private readonly List<AnimationState> mStates = new List<AnimationState>();
		private AnimationClip[] mSeenClips;
		private AnimationClip mSeenClip;
		private float mLastTime;
		private bool mTimed;
		private bool mAutoPlayDone;

		/// <summary>The default clip (played by Play() and automatically).</summary>
		public AnimationClip clip { get { return mClip; } set { mClip = value; } }

		/// <summary>The wrap mode new states take when their clip has none; setting it sets every state's.</summary>
		public WrapMode wrapMode
		{
			get { return mWrapMode; }
			set
			{
				Sync();
				mWrapMode = value;
				foreach (AnimationState s in mStates) s.mWrapMode = value;
			}
		}

		/// <summary>Whether any state is playing.</summary>
		public bool isPlaying
		{
			get
			{
				Sync();
				foreach (AnimationState s in mStates) if (s.mEnabled) return true;
				return false;
			}
		}

		/// <summary>The state of that name, or null.</summary>
		public AnimationState this[string inName] { get { Sync(); return Find(inName); } }

		/// <summary>Plays the default clip; false when there is none.</summary>
		public bool Play() { return Play(PlayMode.StopSameLayer); }

		/// <summary>Plays the default clip; false when there is none.</summary>
		public bool Play(PlayMode inMode)
		{
			Sync();
			AnimationState s = mClip != null ? Find(mClip.name) : null;
			if (s == null) return false;
			DropWaiting(s, inMode);
			PlayState(s, inMode);
			return true;
		}

		/// <summary>Plays the state at full weight, stopping the others of its layer; a missing name is an error.</summary>
		public bool Play(string inName) { return Play(inName, PlayMode.StopSameLayer); }

		/// <summary>Plays the state at full weight, stopping the others the mode names; a missing name is an error.</summary>
		public bool Play(string inName, PlayMode inMode)
		{
			Sync();
			AnimationState s = FindOrReport(inName);
			if (s == null) return false;
			DropWaiting(s, inMode);
			PlayState(s, inMode);
			return true;
		}

		/// <summary>Fades the state in over 0.3 s and the others of its layer out.</summary>
		public void CrossFade(string inName) { CrossFade(inName, 0.3f, PlayMode.StopSameLayer); }
		/// <summary>Fades the state in over the seconds and the others of its layer out.</summary>
		public void CrossFade(string inName, float inFadeLength) { CrossFade(inName, inFadeLength, PlayMode.StopSameLayer); }

		/// <summary>Fades the state in over the seconds and the others the mode names out; they stop once faded.</summary>
		public void CrossFade(string inName, float inFadeLength, PlayMode inMode)
		{
			Sync();
			AnimationState s = FindOrReport(inName);
			if (s == null) return;
			DropWaiting(s, inMode);
			CrossFadeState(s, inFadeLength, inMode);
		}

		/// <summary>Queues a copy of the state that fades in over 0.3 s once the others have stopped.</summary>
		public AnimationState CrossFadeQueued(string inName) { return CrossFadeQueued(inName, 0.3f, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		/// <summary>Queues a copy of the state that fades in over the seconds once the others have stopped.</summary>
		public AnimationState CrossFadeQueued(string inName, float inFadeLength) { return CrossFadeQueued(inName, inFadeLength, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		/// <summary>Queues a copy of the state that fades in over the seconds, at once or when the others have stopped.</summary>
		public AnimationState CrossFadeQueued(string inName, float inFadeLength, QueueMode inQueue) { return CrossFadeQueued(inName, inFadeLength, inQueue, PlayMode.StopSameLayer); }

		/// <summary>Queues a copy of the state (named "&lt;name&gt; - Queued Clone", removed when it stops) that fades in over the seconds, at once or when every other state has stopped.</summary>
		public AnimationState CrossFadeQueued(string inName, float inFadeLength, QueueMode inQueue, PlayMode inMode)
		{
			Sync();
			AnimationState original = FindOrReport(inName);
			if (original == null) return null;
			AnimationState copy = new AnimationState(this, original.mClip, original.mName + kQueuedSuffix, original.mWrapMode);
			copy.mQueuedFrom = original;
			copy.mSpeed = original.mSpeed;
			copy.mLayer = original.mLayer;
			copy.mQueueFade = inFadeLength;
			copy.mQueuePlayMode = inMode;
			copy.mWaiting = true;
			mStates.Add(copy);
			if (inQueue == QueueMode.PlayNow)
			{
				copy.mWaiting = false;
				DropWaiting(copy, inMode);
				CrossFadeState(copy, inFadeLength, inMode);
			}
			else StartQueued();
			return copy;
		}

		/// <summary>Queues a copy of the state that plays once the others have stopped.</summary>
		public AnimationState PlayQueued(string inName) { return CrossFadeQueued(inName, 0f, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		/// <summary>Queues a copy of the state that plays at once or when the others have stopped.</summary>
		public AnimationState PlayQueued(string inName, QueueMode inQueue) { return CrossFadeQueued(inName, 0f, inQueue, PlayMode.StopSameLayer); }
		/// <summary>Queues a copy of the state that plays at once or when the others have stopped.</summary>
		public AnimationState PlayQueued(string inName, QueueMode inQueue, PlayMode inMode) { return CrossFadeQueued(inName, 0f, inQueue, inMode); }

		/// <summary>Stops and rewinds every state; queued copies are dropped.</summary>
		public void Stop()
		{
			Sync();
			foreach (AnimationState s in mStates.ToArray()) StopState(s);
		}

		/// <summary>Stops and rewinds the state of that name and its queued copies.</summary>
		public void Stop(string inName)
		{
			Sync();
			foreach (AnimationState s in mStates.ToArray()) if (Named(s, inName)) StopState(s);
		}

		/// <summary>Whether the state of that name, or a queued copy of it, is playing.</summary>
		public bool IsPlaying(string inName)
		{
			Sync();
			foreach (AnimationState s in mStates) if (s.mEnabled && Named(s, inName)) return true;
			return false;
		}

		/// <summary>Adds a state for the clip under the name, replacing the clip of a state of that name.</summary>
		public void AddClip(AnimationClip inClip, string inName)
		{
			Sync();
			AnimationState s = Find(inName);
			if (s != null) { s.mClip = inClip; return; }
			mStates.Add(new AnimationState(this, inClip, inName, DefaultWrap(inClip)));
		}

		/// <summary>The clip of the state of that name, or null.</summary>
		public AnimationClip GetClip(string inName)
		{
			Sync();
			AnimationState s = Find(inName);
			return s != null ? s.mClip : null;
		}

		/// <summary>How many clips the animation holds (queued copies not counted).</summary>
		public int GetClipCount()
		{
			Sync();
			int count = 0;
			foreach (AnimationState s in mStates) if (s.mQueuedFrom == null) count++;
			return count;
		}

		/// <summary>The states, queued copies included.</summary>
		public IEnumerator GetEnumerator()
		{
			Sync();
			return mStates.ToArray().GetEnumerator();
		}

		/// <summary>Brings the states up to date: a state for each clip, the automatic play once the object is awake, and time moved on to Time.time (not while the component or its object is off).</summary>
		internal void Sync()
		{
			if (!ReferenceEquals(clips, mSeenClips) || !ReferenceEquals(mClip, mSeenClip)) AddMissingStates();
			float now = Time.time;
			if (!mTimed || now < mLastTime) { mTimed = true; mLastTime = now; }
			if (!mAutoPlayDone && mAwoken && mGameObject != null && !mGameObject.mIsPrefab)
			{
				mAutoPlayDone = true;
				mLastTime = now;
				AnimationState s = playAutomatically && mClip != null ? Find(mClip.name) : null;
				if (s != null) PlayState(s, PlayMode.StopSameLayer);
			}
			float elapsed = now - mLastTime;
			mLastTime = now;
			if (elapsed > 0f && mEnabled && mGameObject != null && mGameObject.activeInHierarchy) Advance(elapsed);
		}

		private void AddMissingStates()
		{
			mSeenClips = clips;
			mSeenClip = mClip;
			if (clips != null)
				foreach (AnimationClip c in clips)
					if (c != null && Find(c.name) == null) mStates.Add(new AnimationState(this, c, c.name, DefaultWrap(c)));
			if (mClip != null && Find(mClip.name) == null) mStates.Add(new AnimationState(this, mClip, mClip.name, DefaultWrap(mClip)));
		}

		private WrapMode DefaultWrap(AnimationClip inClip)
		{
			return inClip != null && inClip.wrapMode != WrapMode.Default ? inClip.wrapMode : mWrapMode;
		}

		/// <summary>Moves every playing state on by the seconds, event by event: a state reaching its end or a fade finishing, then queued states starting.</summary>
		private void Advance(float inSeconds)
		{
			float left = inSeconds;
			for (int guard = 0; left > 0f && guard < 100000; guard++)
			{
				float step = left;
				foreach (AnimationState s in mStates)
				{
					if (!s.mEnabled) continue;
					step = System.Math.Min(step, s.SecondsToEnd());
					step = System.Math.Min(step, s.SecondsToFaded());
				}
				foreach (AnimationState s in mStates) if (s.mEnabled) s.Step(step);
				left -= step;
				EndStates();
				StartQueued();
			}
		}

		/// <summary>Stops the states that reached their end and those faded out to be stopped.</summary>
		private void EndStates()
		{
			foreach (AnimationState s in mStates.ToArray())
				if (s.mEnabled && (s.AtEnd() || (s.mStopWhenFaded && !s.mFading && s.mWeight <= 0f))) StopState(s);
		}

		/// <summary>Starts the queued copies waiting for the others to stop, one at a time.</summary>
		private void StartQueued()
		{
			foreach (AnimationState q in mStates.ToArray())
			{
				if (!q.mWaiting) continue;
				bool othersPlaying = false;
				foreach (AnimationState o in mStates) if (o != q && o.mEnabled) { othersPlaying = true; break; }
				if (othersPlaying) continue;
				q.mWaiting = false;
				CrossFadeState(q, q.mQueueFade, q.mQueuePlayMode);
			}
		}

		/// <summary>Drops the queued copies still waiting in the layers that a Play or CrossFade of the state stops (not when a queued copy starts in its turn).</summary>
		private void DropWaiting(AnimationState inState, PlayMode inMode)
		{
			foreach (AnimationState o in mStates.ToArray())
				if (o.mWaiting && (inMode == PlayMode.StopAll || o.mLayer == inState.mLayer)) StopState(o);
		}

		private void PlayState(AnimationState inState, PlayMode inMode)
		{
			foreach (AnimationState o in mStates.ToArray())
				if (o != inState && o.mEnabled && (inMode == PlayMode.StopAll || o.mLayer == inState.mLayer)) StopState(o);
			inState.mEnabled = true;
			inState.mWaiting = false;
			inState.mWeight = 1f;
			inState.mFading = false;
			inState.mStopWhenFaded = false;
		}

		private void CrossFadeState(AnimationState inState, float inFadeLength, PlayMode inMode)
		{
			if (inFadeLength <= 0f) { PlayState(inState, inMode); return; }
			foreach (AnimationState o in mStates)
				if (o != inState && o.mEnabled && (inMode == PlayMode.StopAll || o.mLayer == inState.mLayer)) o.FadeTo(0f, inFadeLength, true);
			inState.mEnabled = true;
			inState.mWaiting = false;
			inState.FadeTo(1f, inFadeLength, false);
			EndStates();
		}

		private void StopState(AnimationState inState)
		{
			inState.Reset();
			if (inState.mQueuedFrom != null) mStates.Remove(inState);
		}

		private static bool Named(AnimationState inState, string inName)
		{
			return inState.mName == inName || (inState.mQueuedFrom != null && inState.mQueuedFrom.mName == inName);
		}

		private AnimationState Find(string inName)
		{
			foreach (AnimationState s in mStates) if (s.mQueuedFrom == null && s.mName == inName) return s;
			foreach (AnimationState s in mStates) if (s.mName == inName) return s;
			return null;
		}

		private AnimationState FindOrReport(string inName)
		{
			AnimationState s = Find(inName);
			if (s == null) Debug.LogError("Animation on '" + name + "': there is no animation state named '" + inName + "', so it can't be played.");
			return s;
		}
	}
}
