/*
 * On Awake, gives this object's AudioSource to NS_Sound and starts one randomly chosen background
 * clip, if any clips are assigned.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class BkgMusicPlayerObj : MonoBehaviour {
	public AudioClip[] background_music;
	 
	public BkgMusicPlayerObj () {}
	
	public void Awake () {
		NS_Sound.bkg_source = (AudioSource) gameObject.GetComponent(typeof(AudioSource));
		if (Extensions.get_length(background_music) != 0) { 
			UnityEngine.Random.seed = DateTime.Now.Millisecond;
			var i = 0;
			// With int bounds the upper bound is excluded, so r is always a valid index.
			var r = UnityEngine.Random.Range(i, Extensions.get_length(background_music));
			NS_Sound.PlayBkg(background_music[r]);
		}
		
		
	}
	public void Main () {}
	
}
