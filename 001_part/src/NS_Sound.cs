/*
 * Static helpers play sound effects on the first idle source in a shared channel array and control
 * one looping background source; PlayFX returns the channel index that StopFX later takes, with -1
 * meaning no channel.
 */
using UnityEngine;
using System;

[Serializable]
public class NS_Sound : MonoBehaviour {

	public static int channel_invalid = -1;
	/// <summary>
	/// Static, so every caller shares these sources; both start null.
	/// </summary>
	public static AudioSource[] fx_channel = null;
	public static AudioSource bkg_source = null;
	
	// Function with simpler format
	public static int PlayFX (AudioClip fxClip) {
		return NS_Sound.PlayFX(fxClip, false);
	}
	public static int PlayFX (AudioClip fxClip, bool loop) {
		int channel = 0;
		if (fx_channel == null) {
			// With no channels configured the clip plays at the camera's position and -1 is
			// returned, since no channel holds it.
			AudioSource.PlayClipAtPoint(fxClip, Camera.main.transform.position);
			channel = NS_Sound.channel_invalid;
		} else {
			// Channels are scanned from index 0, so the lowest idle one wins; with channels 0 and
			// 1 busy and 2 idle, 2 is returned.
			for(int i=0; i<fx_channel.Length; i++) {	
				if (fx_channel[i].isPlaying == false) {
					Debug.Log("Play sound on: " + fx_channel[i].name);
					fx_channel[i].loop = loop;
					fx_channel[i].clip = fxClip;
					fx_channel[i].Play();
					channel = i;
					return channel;
				}
			}
			// Every channel was busy, so the clip is not played.
			channel = NS_Sound.channel_invalid;
		}
		return channel;
	}
	
	public static void StopFX (int channel) {
		if (channel < 0) {
			return;
		}
		// Any non-negative index is used as given, so it should be one PlayFX returned.
		fx_channel[channel].Stop();
	}

	// Sound background
	public static void PlayBkg () {
		if (bkg_source) {
			// A track already playing is left running rather than restarted.
			if (bkg_source.isPlaying == false) {
				bkg_source.loop = true;
				bkg_source.Play();
			}
		}
	}
	
	// Play specific background sound
	public static void PlayBkg (AudioClip bkgClip) {
		if (bkg_source) {
			bkg_source.Stop();
			bkg_source.loop = true;
			bkg_source.clip = bkgClip;
			bkg_source.Play();
		}
	}
	
	public static void StopBkg () {
    	if (bkg_source) {
    		bkg_source.Stop();
   		}
	}
	
	public void Main() { }
}
