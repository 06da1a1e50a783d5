/*
 * Runs a zoomable camera view for as long as its GameObject is enabled. Enabling starts an
 * optional tutorial, hides the avatar, turns on the camera, records its field of view, and starts
 * looping music and an optional dialogue clip. Disabling undoes each of these steps. Holding a
 * zoom button shifts the field of view every frame relative to the recorded value. The back button
 * disables the GameObject, and that triggers the teardown.
 */
using UnityEngine;

public class UiTelescope : UiInterface
{
    public GameObject _Camera;
    public float _ZoomSpeed = 3.0f;
    
    public float _MaxZoomFOV = 3.0f;
    
    public AudioClip _Music;
    public float _MusicVolume = 0.5f;
    
    public AudioClip _DlgFrankie;
    
    public TextAsset _TutorialTextAsset;

    /// <summary>
    /// Degrees subtracted from mOldFOV. Positive values zoom in; the value stays between
    /// -_MaxZoomFOV/2 and _MaxZoomFOV.
    /// </summary>
    float 		mCurZoomFOV;
    float		mOldFOV;
    private SnIChannel 		mMusicChannel;
    private float 		mOldVolume = 0.0f;
    
    public void StartTelescope()
    {
        if(_TutorialTextAsset != null)
        {
            TutorialManager.StartTutorial(_TutorialTextAsset, "tnCamFirst",
                                  true, TutorialPriority.DEFAULT, null);
        }
        
        mCurZoomFOV = 0.0f;
        AvAvatar.SetActive(false);
        _Camera.active = true;
        // Recorded after the camera is activated so that EndTelescope can restore the exact
        // starting field of view.
        mOldFOV = _Camera.camera.fieldOfView;
        StartMusic();
        if (_DlgFrankie != null) SnChannel.Play(_DlgFrankie, "VO_Pool", true, gameObject);
    }
    
    public void EndTelescope()
    {
        TutorialManager.StopTutorials();
        
        AvAvatar.SetActive(true);
        _Camera.active = false;
        _Camera.camera.fieldOfView = mOldFOV;
        StopMusic();
        SnChannel.StopPool("VO_Pool");
    }
    
    void OnEnable()
    {
        StartTelescope();
    }
    void OnDisable()
    {
        EndTelescope();
    }
    
    public void StartMusic()
    {
        if (_Music)
        {
            mMusicChannel = SnChannel.Play(_Music, "Music_Pool", false);
            mMusicChannel.pAudioSource.loop = true;
            // Keeps the channel's own volume so that StopMusic can put it back after this view
            // overrides it with _MusicVolume.
            mOldVolume = mMusicChannel.pAudioSource.volume;
            mMusicChannel.pAudioSource.volume = _MusicVolume;
        }
    }
    
    public void StopMusic()
    {
        SnChannel.StopPool("Music_Pool");
        if (mMusicChannel != null)
        {
            mMusicChannel.pAudioSource.volume = mOldVolume;
            mMusicChannel.pAudioSource.loop = false;
        }
    }
    
    public override void Update()
    {
        base.Update();
    }

    public override void ProcessMouseDown( UiItem item )  // replacement for OnMouseDown().
    {
        float delta;
        if ( item.GetName() == "BtnCmZoomIn" )
        {
            delta = _ZoomSpeed * Time.deltaTime;
            // A step that would pass the limit is skipped rather than clamped, so zoom can stop
            // just short of it. Example: speed 3 at 0.05 s per frame adds 0.15 degrees, and with
            // _MaxZoomFOV 3 the view narrows at most 3 degrees.
            if ( mCurZoomFOV + delta <= _MaxZoomFOV )
            {
                mCurZoomFOV += delta;
                _Camera.camera.fieldOfView = mOldFOV - mCurZoomFOV;
            }
        }
        else if ( item.GetName() == "BtnCmZoomOut" )
        {
            delta = -_ZoomSpeed * Time.deltaTime;
            // Zooming out is allowed only half as far as zooming in; with _MaxZoomFOV 3 the view
            // widens at most 1.5 degrees.
            if ( mCurZoomFOV + delta >= -_MaxZoomFOV * 0.5f )
            {
                mCurZoomFOV += delta;
                _Camera.camera.fieldOfView = mOldFOV - mCurZoomFOV;
            }
        }
    }

    public override void ProcessClicked( UiItem item )  // replacement for OnMouseUpAsButton().
    {
        if(item.GetName() == "BtnBmHelp")
        {
        }
        else if ( item.GetName() == "BtnBmBack" )
        {
            // Deactivating the GameObject invokes OnDisable, which runs EndTelescope.
            gameObject.active = false;
        }
        
        base.ProcessClicked(item);
    }
}
