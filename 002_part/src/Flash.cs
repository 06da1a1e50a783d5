/*
 * Plays this object's animation at double speed and destroys its GameObject once playback has
 * stopped.
 */
using System;
using UnityEngine;

[Serializable]
public class Flash : MonoBehaviour
{
    public void Start()
    {
        ((Animation)this.animation)["Take 001"].speed = 2F;
    }
    
    public void Update()
    {
        // This is checked every frame, so the object is removed on the first frame the clip is no
        // longer playing.
        if (!((Animation)this.animation).isPlaying)
            UnityEngine.Object.Destroy(((Component)this).gameObject);
    }
    
    public void Main()
    {
    }
}
