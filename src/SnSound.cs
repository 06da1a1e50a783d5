using System;
using UnityEngine;

/// <summary>
/// A sound set up in the inspector: its clip, the pool it plays in and whether it loops.
/// </summary>
[Serializable]
public class SnSound : SnISound
{
	public AudioClip _AudioClip;
	public string _Pool = "";
	public bool _Loop = false;

	public SnIChannel Play()
	{
		return Play(false);
	}

	/// <summary>Plays the clip on a channel of the pool (forced: taking a busy one); null when none is given.</summary>
	public SnIChannel Play(bool inForce)
	{
		SnIChannel channel = SnChannel.Play(_AudioClip, _Pool, inForce);
		if (channel != null)
			channel.pLoop = _Loop;
		return channel;
	}
}
