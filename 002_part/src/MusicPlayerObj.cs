/*
 * Looks up dance music clips by name, plays them on a single AudioSource, and returns voice clips
 * by index. Name lookups scan dance_music in order, so the first clip with a matching name wins.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MusicPlayerObj : MonoBehaviour
{
    public AudioClip[] dance_music;
    
    public AudioClip[] dance_dlg;
    
    public AudioSource sound_player;
    
    public UnityScript.Lang.Array DanceMusicList()
    {
        UnityScript.Lang.Array song_list = new UnityScript.Lang.Array();
        for (int i = 0; i < dance_music.Length; i++)
            song_list.Push(dance_music[i].name);
        return song_list;
    }
    
    /// <summary>
    /// Returns 0 when no clip matches, which cannot be told apart from a match on the first clip.
    /// </summary>
    public int DanceMusicID(string soundName)
    {
        for (int i = 0; i < dance_music.Length; i++)
            if (soundName == dance_music[i].name)
                return i;
        return 0;
    }
    
    public AudioClip DanceMusicClip(string soundName)
    {
        for (int i = 0; i < dance_music.Length; i++)
            if (soundName == dance_music[i].name)
                return dance_music[i];
        return null;
    }
    
    /// <summary>
    /// The index goes through Boo's NormalizeArrayIndex, so negative values count from the end; for
    /// example, -1 gives the last clip.
    /// </summary>
    public AudioClip GetDanceNameVO(int idx)
    {
        return dance_dlg[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dance_dlg, idx)];
    }
    
    /// <summary>
    /// Stops any current clip and then assigns the looked-up clip. An unknown name leaves the clip
    /// null, so nothing plays and an error is logged.
    /// </summary>
    public void PlayMusic(int soundPlayer, string soundName)
    {
        MusicPlayerObj self_6 = this;
        if (sound_player.isPlaying)
            sound_player.Stop();
        sound_player.clip = self_6.DanceMusicClip(soundName);
        if ((bool)(UnityEngine.Object)sound_player.clip)
            sound_player.Play();
        else
            Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("ERROR: PlayMusic - Failed to play sound: ", soundName));
    }
    
    public void StopMusic()
    {
        if (sound_player.isPlaying)
            sound_player.Stop();
    }
    
    public void Main()
    {
    }
}
