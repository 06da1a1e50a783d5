using UnityEngine;

/// <summary>
/// A sound channel as the game holds it: what SnChannel.Play and SnChannel.FindChannel hand out.
/// </summary>
public interface SnIChannel
{
	AudioSource pAudioSource { get; }
	bool pIsPlaying { get; }
	bool pLoop { get; set; }
	float pVolume { get; set; }

	/// <summary>Stops the channel; the object that played on it gets a STOP event.</summary>
	void Stop();
}
