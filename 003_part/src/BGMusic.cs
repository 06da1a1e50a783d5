/*
 * Plays background audio. Start plays the assigned SnSound looping. PlayMusic finds a clip in
 * _BackGroundMusic by name or index and plays it looping through a channel from "Music_Pool". The
 * single stored channel backs pIsPlaying and is the one that StopMusic and StopBackground stop.
 */
using UnityEngine;

public class BgMusic : MonoBehaviour 
{
	public AudioClip[] _BackGroundMusic;
	public SnSound _BackGroundSound;
    SnIChannel iChannel;

    public bool pIsPlaying
    {
        get { return iChannel != null ? iChannel.pIsPlaying : false; }
    }

	// Use this for initialization
	public void Start () 
	{
	    PlayBackground();
	}
	
	/// <summary>
	/// Returns the index of the first clip whose name matches exactly, skipping null slots. It
	/// returns -1 when the array is null or nothing matches.
	/// </summary>
	public int GetMusicID(string songName)
	{
		if (_BackGroundMusic != null)
		{
			for(int i = 0; i < _BackGroundMusic.Length; i++)
			{
				if (_BackGroundMusic[i] != null && _BackGroundMusic[i].name == songName)
				{
					return i;
				}
			}	
		}
		
		return -1;
	}
	
	public void PlayMusic(string songName)
	{
		int i = GetMusicID(songName);
		if (i != -1)
		{
			PlayMusic(i);
		}
		else
		{
				Debug.LogError("ERROR: SONG NOT FOUND IN MUSIC PLAYER: "+songName);
		}
	}
	
	public void PlayMusic(int soundPlayer)
	{
        // The previous track is stopped first, so only one music channel plays at a time.
        if (iChannel != null) iChannel.Stop();
		
		iChannel = SnChannel.Play( _BackGroundMusic[soundPlayer], "Music_Pool", true);
		iChannel.pLoop = true;
	}	
	
	public void StopMusic()
	{
        if (iChannel != null) iChannel.Stop();
	}

    public void PlayBackground()
    {
		Debug.Log("***********************************PLAY THE BACKGROUND");
		if (_BackGroundSound == null)
		{
			Debug.LogError("XXXXXXXXXXXXXXXXXXXXXXXXXX Background sound not setup XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
			return;
		}
		
		_BackGroundSound.Play(true);
    }
	
	public void StopBackground()
	{
        if (iChannel != null) iChannel.Stop();
	}
}
