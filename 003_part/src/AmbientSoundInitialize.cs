/*
 * Waits each frame until the Wii loading screen is no longer active, then activates the assigned
 * ambient sound object and its children, once only.
 */
using UnityEngine;

public class AmbientSoundInitialize : MonoBehaviour
{
    public GameObject _GO_AmbientSound = null;
    
    bool mAmbientSoundInitialized = false;
	
	// Update is called once per frame
	void Update ()
    {
        if(false == mAmbientSoundInitialized && !WiiLoadingScreen.pActive)
        {
            mAmbientSoundInitialized = true;
            if (null != _GO_AmbientSound)
                _GO_AmbientSound.SetActiveRecursively(true);
        }
	}
	
	
}
