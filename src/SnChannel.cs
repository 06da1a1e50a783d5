using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sound channel: the AudioSource of its object, playing a clip or a queue of clips for one pool
/// of channels ("VO_Pool", "Music_Pool", ...). A channel placed in a level joins the pool that
/// _Pool names; a pool with no channel gets one made on demand ("VO_Pool" gets "VOChannel"), which
/// goes with the level. The object that asked for a sound gets OnSnEvent(SnEvent) when each clip
/// starts (PLAY) and ends (END), when the queue ends (END_QUEUE) and when the channel is stopped
/// (STOP).
/// </summary>
public class SnChannel : MonoBehaviour, SnIChannel
{
	public string _Pool = "";

	private static Dictionary<string, float> mPoolVolumes = new Dictionary<string, float>();

	private AudioClip[] mClipQueue;
	private int mClipIndex;
	private GameObject mEventObject;
	private int mPriority;
	private float mVolume = 1f;
	private bool mPlaying;
	private bool mPaused;
	private bool mAcquired;
	private int mPlayCount;

	/// <summary>The volume of every sound: the listener's.</summary>
	public static float pGlobalVolume
	{
		get { return AudioListener.volume; }
		set { AudioListener.volume = value; }
	}

	/// <summary>The AudioSource of the channel's object, which it plays through.</summary>
	public AudioSource pAudioSource
	{
		get { return audio; }
	}

	/// <summary>The clips that Play plays, in turn.</summary>
	public AudioClip[] pClipQueue
	{
		get { return mClipQueue; }
		set { mClipQueue = value; }
	}

	public bool pIsPlaying
	{
		get { return pAudioSource.isPlaying; }
	}

	public bool pLoop
	{
		get { return pAudioSource.loop; }
		set { pAudioSource.loop = value; }
	}

	/// <summary>The channel's own volume; the pool's volume (SetVolumeForPool) scales it.</summary>
	public float pVolume
	{
		get { return mVolume; }
		set
		{
			mVolume = value;
			pAudioSource.volume = mVolume * GetPoolVolume(_Pool);
		}
	}

	private void Awake()
	{
		if (audio == null)
			gameObject.AddComponent(typeof(AudioSource));
	}

	// SOUNDS //////////////////////////////////////////////////////////////////

	public static SnIChannel Play(AudioClip inClip)
	{
		return Play(new AudioClip[] { inClip }, "", 0, true, null);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, bool inForce)
	{
		return Play(new AudioClip[] { inClip }, inPool, 0, inForce, null);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, bool inForce, GameObject inEventObject)
	{
		return Play(new AudioClip[] { inClip }, inPool, 0, inForce, inEventObject);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inForce)
	{
		return Play(new AudioClip[] { inClip }, inPool, inPriority, inForce, null);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inForce, GameObject inEventObject)
	{
		return Play(new AudioClip[] { inClip }, inPool, inPriority, inForce, inEventObject);
	}

	/// <summary>
	/// Plays the clips in turn on a channel of the pool: a free one, else the one playing the
	/// lowest priority, which is taken (its object gets STOP) when the new sound's priority is not
	/// lower or the sound is forced. Returns the channel, or null when none is given.
	/// </summary>
	public static SnIChannel Play(AudioClip[] inClips, string inPool, int inPriority, bool inForce, GameObject inEventObject)
	{
		SnChannel channel = null;
		foreach (SnChannel c in GetPool(inPool, true))
		{
			if (c.mAcquired)
				continue;
			if (!c.mPlaying)
			{
				channel = c;
				break;
			}
			if (channel == null || c.mPriority < channel.mPriority)
				channel = c;
		}

		if (channel == null || (channel.mPlaying && !inForce && inPriority < channel.mPriority))
			return null;

		GameObject stoppedObject = channel.mPlaying ? channel.mEventObject : null;
		AudioClip stoppedClip = channel.pAudioSource.clip;
		channel.mEventObject = null;
		channel.Stop();
		channel.mClipQueue = inClips;
		channel.mPriority = inPriority;
		channel.mEventObject = inEventObject;
		channel.Play();
		// The taken sound's object hears of the stop once the new sound plays, so that a sound it
		// plays in its turn is not overwritten.
		channel.SendEvent(stoppedObject, SnEventType.STOP, stoppedClip);
		return channel;
	}

	/// <summary>The channel of that name in the pool (the pool's own channel is made if it has none).</summary>
	public static SnIChannel FindChannel(string inPool, string inChannel)
	{
		foreach (SnChannel c in GetPool(inPool, true))
		{
			if (c.name == inChannel)
				return c;
		}
		return null;
	}

	public static void StopPool(string inPool)
	{
		foreach (SnChannel c in GetPool(inPool, false))
			c.Stop();
	}

	public static void PausePool(string inPool)
	{
		foreach (SnChannel c in GetPool(inPool, false))
			c.Pause();
	}

	public static void PauseAll()
	{
		foreach (SnChannel c in FindObjectsOfType(typeof(SnChannel)))
			c.Pause();
	}

	/// <summary>Goes on with every paused channel.</summary>
	public static void ResumeAll()
	{
		foreach (SnChannel c in FindObjectsOfType(typeof(SnChannel)))
		{
			if (c.mPaused)
			{
				c.mPaused = false;
				c.pAudioSource.Play();
			}
		}
	}

	public static void StopAll()
	{
		foreach (SnChannel c in FindObjectsOfType(typeof(SnChannel)))
			c.Stop();
	}

	/// <summary>Gives every acquired channel back to its pool.</summary>
	public static void ReleaseAllChannels()
	{
		foreach (SnChannel c in FindObjectsOfType(typeof(SnChannel)))
			c.mAcquired = false;
	}

	public static void SetVolumeForPool(float inVolume, string inPool)
	{
		mPoolVolumes[inPool] = inVolume;
		foreach (SnChannel c in GetPool(inPool, false))
			c.pVolume = c.mVolume;
	}

	// CHANNEL /////////////////////////////////////////////////////////////////

	/// <summary>Keeps the channel for its holder: Play no longer hands it out.</summary>
	public void Acquire()
	{
		mAcquired = true;
	}

	/// <summary>Plays pClipQueue from its first clip.</summary>
	public void Play()
	{
		mPlayCount++;
		mClipIndex = 0;
		mPlaying = true;
		mPaused = false;
		PlayClip();
	}

	public void Stop()
	{
		bool wasPlaying = mPlaying;
		mPlaying = false;
		mPaused = false;
		pAudioSource.Stop();
		if (wasPlaying)
			SendEvent(mEventObject, SnEventType.STOP, pAudioSource.clip);
	}

	private void Pause()
	{
		if (mPlaying && !mPaused)
		{
			mPaused = true;
			pAudioSource.Pause();
		}
	}

	private void PlayClip()
	{
		AudioSource source = pAudioSource;
		source.clip = mClipQueue[mClipIndex];
		source.volume = mVolume * GetPoolVolume(_Pool);
		source.Play();
		SendEvent(mEventObject, SnEventType.PLAY, source.clip);
	}

	/// <summary>A clip that has ended: the next clip of the queue plays, or the queue ends.</summary>
	private void Update()
	{
		if (!mPlaying || mPaused || pAudioSource.isPlaying)
			return;

		AudioClip ended = pAudioSource.clip;
		GameObject eventObject = mEventObject;
		int playCount = mPlayCount;
		bool last = ++mClipIndex >= mClipQueue.Length;
		if (last)
			mPlaying = false;

		SendEvent(eventObject, SnEventType.END, ended);

		if (last)
			SendEvent(eventObject, SnEventType.END_QUEUE, ended);
		else if (mPlaying && playCount == mPlayCount)
			PlayClip();
	}

	private void SendEvent(GameObject inObject, SnEventType inType, AudioClip inClip)
	{
		if (inObject == null)
			return;

		SnEvent snEvent = new SnEvent();
		snEvent.mType = inType;
		snEvent.mPool = _Pool;
		snEvent.mChannel = name;
		snEvent.mClip = inClip;
		inObject.SendMessage("OnSnEvent", snEvent, SendMessageOptions.DontRequireReceiver);
	}

	// POOLS ///////////////////////////////////////////////////////////////////

	/// <summary>The channels of the pool; with inMake, a pool without one gets its channel made.</summary>
	private static List<SnChannel> GetPool(string inPool, bool inMake)
	{
		List<SnChannel> pool = new List<SnChannel>();
		foreach (SnChannel c in FindObjectsOfType(typeof(SnChannel)))
		{
			if (c._Pool == inPool)
				pool.Add(c);
		}

		if (pool.Count == 0 && inMake)
		{
			GameObject go = new GameObject(inPool.Replace("_Pool", "") + "Channel");
			SnChannel channel = (SnChannel)go.AddComponent(typeof(SnChannel));
			channel._Pool = inPool;
			pool.Add(channel);
		}
		return pool;
	}

	private static float GetPoolVolume(string inPool)
	{
		float volume;
		return mPoolVolumes.TryGetValue(inPool, out volume) ? volume : 1f;
	}
}
