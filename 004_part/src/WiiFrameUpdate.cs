/*
 * Runs a per-frame state machine that turns HOME, reset and power button presses and controller
 * status codes into system states. It also drives timed saving and loading of slot and icon save
 * files through a WiiNVFileAccess component it adds to itself. Start creates default save files or
 * loads the icon file, then sets mStartComplete; Update starts slot saves and loads only after
 * that, acting on static request flags set by methods such as ForcedSaveRecord and
 * LoadUserDataBySlot. All file work shares one aligned buffer and the mIsSaving flag. OnGUI draws
 * a window for any message other than NO_ERROR, built from the WiiMessages line tables with inline
 * button images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////
// The WiiFrameUpdate script is responsible for the following within the game.
//  
// Handles main system updating.  (Calls WiiFrameStateCheck() every frame.)
// Checks for controller disconnects.
// Checks for reset and power buttons.
// Handles error system messages and update.
// Supports game pausing.
// Handles saving and loading of Wii NAND memory system files.
/////////////////////////////////////////////////////////////////////////////
public class WiiFrameUpdate : MonoBehaviour
{
    /// <summary>
    /// Captured from _WindowRect in Start and written back after each GUI.Window call, so dragging
    /// or layout cannot change the window's height.
    /// </summary>
    private float mWindowHeight;
    /// <summary>
    /// Incremented at the end of every Update; WiiCheckErrorState uses it modulo 7 and modulo 15 to
    /// run its drive and controller checks only on some frames.
    /// </summary>
    private static uint mFrameCount = 0;
    private static uint mFrameTrigger = 0;
    /// <summary>
    /// Minimum gap, in seconds of Time.time, between timed slot saves. Forced saves move
    /// mLastcheckTime back by this amount so the next Update passes the interval test at once.
    /// </summary>
    public static float _AutoSaveSeconds = 120f;
    
    /// <summary>
    /// Skin applied to the error window in OnGUI; its Label style also measures text for placing
    /// button images in OnGUIinfo.
    /// </summary>
    public GUISkin _WiiErrorSkin;
	/// <summary>
	/// Replaced in Start by a component added at runtime, so a value assigned in the inspector is
	/// overwritten.
	/// </summary>
	public WiiNVFileAccess _NVAccess;	
	/// <summary>
	/// Window id passed to GUI.Window when an error message is drawn.
	/// </summary>
	public int _WindowID = 50;
    public Rect _WindowRect;
    public Texture2D _Banner;
    /// <summary>
    /// Copied element by element into the file access component in Start before any file is
    /// written.
    /// </summary>
    public Texture2D[] _Icons = new Texture2D[2];
    /// <summary>
    /// Searched by _ButtonName in GetButtonTexture to find the image for a one-character button
    /// code in a message line.
    /// </summary>
    public ButtonImage[] _ButtonImages;
    public Texture2D _InterfaceMask;

    /// <summary>
    /// Buffer sizes are 1024 * _BufferSize bytes, so the default 128 gives 131072 bytes for both
    /// the aligned buffer and each load copy.
    /// </summary>
    public int _BufferSize = 128;

    private static WiiFrameUpdate mWiiFrameInstance = null;
	/// <summary>
	/// Bit set of HOME_BUTTON, RESET_BUTTON, POWER_BUTTON and PAUSED. WiiFrameStateCheck sets
	/// button bits; Update clears only HOME_BUTTON, either on a loading screen or once the home
	/// menu is shown.
	/// </summary>
	private static WiiSystemFlags mSystemFlags =0;
    /// <summary>
    /// Message currently displayed by OnGUI; NO_ERROR means no window is drawn.
    /// </summary>
    private static WiiMessage mWiiMessage = WiiMessage.NO_ERROR;
    /// <summary>
    /// First message set while none was remembered; SetSystemMessage uses it to show that message
    /// again after a later one is cleared.
    /// </summary>
    private static WiiMessage mPrvWiiMessage = WiiMessage.NO_ERROR;
    /// <summary>
    /// Current state of the Update state machine; writes through pWiiState may be redirected to an
    /// error state.
    /// </summary>
    private static WiiState mWiiState = WiiState.STARTUP;

    /// <summary>
    /// Valid slot indices run from 1 to this value, and Start writes one default file per slot.
    /// </summary>
    private static int mSlotCount = 3;
    /// <summary>
    /// Chosen save slot, persisted under its key; -1 means no slot has been chosen, which makes
    /// SaveWiiUserData and LoadWiiUserData do nothing.
    /// </summary>
    private static PersistInt mSlotIndex = new PersistInt("Fu_mSlotIndex", -1);

	// Wii buffer
	private static AlignedBuffer mBuffer = null;
    /// <summary>
    /// Time of the last timed slot save; Update compares Time.time against it plus
    /// _AutoSaveSeconds.
    /// </summary>
    private static float mLastcheckTime = 0.0f; 
	
	//////////////////
	//Misc variables//
	//////////////////
	
	// ErrorMesg timer.
	private static float mErrorMsgStartTime = 0.0f;

    /// <summary>
    /// Request flags consumed and cleared by Update when it starts the matching save coroutine.
    /// </summary>
    private static bool mToBeSaved = false;
    private static bool mIconToBeSaved = false;
    
    // LoadUserDataBySlot
    private static bool mToBeLoaded = false;
    /// <summary>
    /// Cleared when a new load or forced save is requested, set when LoadWiiUserData finishes or
    /// the requested slot is already the current one.
    /// </summary>
    private static bool mIsLoaded = false;

    // To avoid some functions start banner fire
    private static bool mStartComplete = false;
    /// <summary>
    /// Held true while any save coroutine, or Start's default file creation, is writing. Update
    /// does not start another save, open the home menu, reset or shut down while it is set.
    /// </summary>
    private static bool mIsSaving = false;
    
    // Save GameMode when name entry
    private static PersistInt mGameMode = new PersistInt("Fu_mGameMode", 0);
    /// <summary>
    /// User master volume, read from WiiAX.masterVolume and applied to SnChannel while the home
    /// menu is open.
    /// </summary>
    private static PersistFloat mOriginalUserVolume = new PersistFloat("Fu_mOriginalUserVolume", 1.0f);

    // Save skipmenu for only weekend challenge mode
    private static PersistBool mSkipToGameMenu = new PersistBool("Fu_mSkipToGameMenu", false);

    /// <summary>
    /// Game volume saved on entering the home menu and restored on leaving it.
    /// </summary>
    private static float mGameVolume = 0.0f;
    private static float mSavedTimeScale = 0.0f;

    public static bool pSkipToGameMenu
    {
        get { return mSkipToGameMenu.pValue; }
        set { mSkipToGameMenu.pValue = value; }
    }

    public static int pSlotIndex
    {
        get { return mSlotIndex; }
        set { mSlotIndex.pValue = value; }
    }

    public static bool pIsLoaded
    {
        get { return mIsLoaded; }
    }

    public static bool pStartComplete
    {
        get { return mStartComplete; }
    }

    public static bool pLastSaveComplete
    {
        // True only when no save is running and neither a slot save nor an icon save is still
        // waiting to start.
        get { return (!mIsSaving & !mToBeSaved & !mIconToBeSaved); }
    }

    public static uint pFrameCount
    {
        get { return mFrameCount; }
    }

    public static uint pFrameTrigger
    {
        get { return mFrameTrigger; }
        set { mFrameTrigger = value; }
    }

    public Texture2D pInterfaceMask
    {
        get { return _InterfaceMask; }
    }
	
	////////////////////////////
	//Getters and Setters below
	////////////////////////////
	
	static public WiiFrameUpdate pGetInstance
	{
		get { return mWiiFrameInstance;	}
	}

    public static bool pIsErrorMsgCanBeSkipped
    {
        get
        {
            // Measures from when OnGUI first drew the current message. While mErrorMsgStartTime is
            // still 0, the difference is the whole of Time.time, so after the first 1.5 seconds of
            // play a new message counts as skippable until OnGUI stamps it.
            if ((Time.time - mErrorMsgStartTime) >= 1.5f)
                return true;
            else
                return false;
        }
    }

    public static WiiMessage pWiiMessage
    {
        get { return mWiiMessage; }
	
        // Remembers the value only when no earlier message is held, and zeroes the start time so
        // OnGUI stamps it again on the next draw.
        set
        {
            if (mPrvWiiMessage == WiiMessage.NO_ERROR)
                mPrvWiiMessage = value;

            mErrorMsgStartTime = 0.0f;
            mWiiMessage = value;
        }
    }

    public static WiiState pWiiState
    {
        get { return mWiiState; }
        set
        {
            // A request for READY while a NAND or controller message is showing becomes NANDERROR
            // or WIIMOTEERROR instead. For example, with NAND_07 showing, setting READY yields
            // NANDERROR. A message outside both ranges leaves the state unchanged.
            if (value == WiiState.READY)
            {
                if (mWiiMessage != WiiMessage.NO_ERROR)
                {
                    if (mWiiMessage >= WiiMessage.NAND_01 &&
                        mWiiMessage <= WiiMessage.NAND_07)
                    {
                        mWiiState = WiiState.NANDERROR;
                        mErrorMsgStartTime = 0.0f;
                    }
                    else if (mWiiMessage >= WiiMessage.CONT_01 &&
                             mWiiMessage <= WiiMessage.CONT_11)
                    {
                        mWiiState = WiiState.WIIMOTEERROR;
                        mErrorMsgStartTime = 0.0f;
                    }
                }
                else
                    mWiiState = value;
            }
            else
                mWiiState = value;
        }
    }
    
    public static WiiSystemFlags pWiiSystemFlags
    {
        get { return mSystemFlags;  }
        set { mSystemFlags = value; }
    }
	
	public static GameMode pGameMode
	{
		get { return (GameMode)mGameMode.pValue;  }
		set { mGameMode.pValue = (int)value; }
	}

    public static bool pIsGamePaused
    {
        get { return ((pWiiSystemFlags & WiiSystemFlags.PAUSED) != 0) ? true : false; }
    }

    public static bool pOnHomeMenu
    {
        get { return ((pWiiSystemFlags & WiiSystemFlags.HOME_BUTTON) != 0) ? true : false; }
    }
    
	public static float pOriginalUserVolume
	{
        get { return mOriginalUserVolume.pValue; }
        set { mOriginalUserVolume.pValue = value; }
	}

	
    /////////////////////
	//NON-Getters BELOW
	/////////////////////
    
    private void CheckForPrvMessage(WiiMessage wiiMsg)
    {
        // Forgets the remembered message only when it is the one on screen and the caller is
        // clearing it with NO_ERROR.
        if ((mWiiMessage == mPrvWiiMessage) && (wiiMsg == WiiMessage.NO_ERROR))
            mPrvWiiMessage = WiiMessage.NO_ERROR;
    }
    /// <summary>
    /// With nothing remembered, applies the given pair. Otherwise it shows the remembered message
    /// again, in the state for its range. The message is set before the state because the pWiiState
    /// setter decides READY requests from mWiiMessage. Example: NAND_07 is both shown and
    /// remembered, and the caller clears it; the memory is dropped, then NO_ERROR and READY are
    /// applied.
    /// </summary>
    private void SetSystemMessage(WiiState wiiState, WiiMessage wiiMessage)
    {
        CheckForPrvMessage(wiiMessage);

        if (mPrvWiiMessage == WiiMessage.NO_ERROR)
        {
            WiiFrameUpdate.pWiiMessage = wiiMessage;
            WiiFrameUpdate.pWiiState = wiiState;
        }
        else
        {
            WiiState nextWiiState = WiiState.READY;
            
            // This path is reached when a different message replaced the remembered one, for
            // example CONT_09 written by WiiCheckErrorState. Clearing then brings back the
            // remembered one rather than NO_ERROR.
            if (mPrvWiiMessage >= WiiMessage.NAND_01 &&
                mPrvWiiMessage <= WiiMessage.NAND_07)
            {
                nextWiiState = WiiState.NANDERROR;
                mErrorMsgStartTime = 0.0f;
            }
            else if (mPrvWiiMessage >= WiiMessage.CONT_01 &&
                     mPrvWiiMessage <= WiiMessage.CONT_11)
            {
                nextWiiState = WiiState.WIIMOTEERROR;
                mErrorMsgStartTime = 0.0f;
            }
            WiiFrameUpdate.pWiiState = nextWiiState;
            WiiFrameUpdate.pWiiMessage = mPrvWiiMessage;
        }
    }
        
    //*****************************************************
    public static void ForcedSaveRecord()
    {
        if (Application.isEditor)
        {
            // With _AutoSaveSeconds at 120, mLastcheckTime becomes -120, so any Time.time above 0
            // passes Update's interval test on the next frame. Outside the editor this happens
            // only on a loading screen; otherwise the request waits out the normal interval.
            mLastcheckTime = (float)(-_AutoSaveSeconds);
        }
        mToBeSaved = true;
        mIsLoaded = false;

        if (WiiLoadingScreen.pActive)
        {
            ForcedSaveRecord2();
        }
    }

    public static void ForcedSaveRecord2()
    {
        mLastcheckTime = (float)(-_AutoSaveSeconds);
    }

    public static void ForcedSaveRecord3()
    {
        // One second further back than ForcedSaveRecord2, and it also sets the save request
        // itself, so the NAND_07 prompt gets a slot save on the next eligible frame.
        mLastcheckTime = (float)(-(_AutoSaveSeconds + 1.0f));
        mToBeSaved = true;
    }

    public static void SaveUserIconFile()
    {
        mIconToBeSaved = true;
    }

    public static void LoadUserDataBySlot(int slotIndex)
    {
        LoadUserDataBySlot(slotIndex, false);
    }

    public static void LoadUserDataBySlot(int slotIndex, bool forceLoad)
    {
        // Indices outside 1 to mSlotCount, such as 0 or the -1 default, are ignored without any
        // change. Asking again for the current slot without forceLoad marks it loaded without
        // reading the file.
        if ((slotIndex > 0) && (slotIndex <= mSlotCount))
        {
            if (forceLoad || slotIndex != pSlotIndex)
            {
                mToBeLoaded = true;
                mIsLoaded = false;
                // Set before Update starts LoadWiiUserData, which builds the file name from
                // pSlotIndex.
                pSlotIndex = slotIndex;
            }
            else
            {
                mIsLoaded = true;
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////////
    // Save wii user icon .bin file code block
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator SaveWiiUserIconData()
    {
        if (!mIsSaving)
        {
            // Set before the first yield, so the frame that starts this coroutine already sees
            // mIsSaving as true.
            mIsSaving = true;
            // As a slot save does, the write clears the message on screen.
            SetSystemMessage(WiiState.READY, WiiMessage.NO_ERROR);
            Debug.Log("SaveWiiUserIconData");

            byte[] bytebuffer = WsWebService.SaveUserIconSaveData();
            // Serialized bytes go to the start of the shared aligned buffer, which is then passed
            // whole to the write call.
            mBuffer.CopyFrom(bytebuffer, 0, 0, bytebuffer.Length);
            Debug.Log("WiiSaveNVFile");
            yield return StartCoroutine(_NVAccess.WiiSaveNVFileOnly(NVDirectory.home + "/" + "Icondata.bin", mBuffer));

            mIsSaving = false;
        }
        else
        {
            Debug.LogError("Can not save multiple files simultaneously ");
        }
    }

    /////////////////////////////////////////////////////////////////////////////
    // Save wii user .bin file code block
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator SaveWiiUserData()
    {
        // With no valid slot nothing is written, even though Update has already cleared
        // mToBeSaved.
        if (pSlotIndex > 0 && pSlotIndex <= mSlotCount)
        {
            if (!mIsSaving)
            {
                mIsSaving = true;
                SetSystemMessage(WiiState.READY, WiiMessage.NO_ERROR);
                Debug.Log("SaveWiiUserData");

                byte[] bytebuffer = WsWebService.SaveGameSaveData();
                mBuffer.CopyFrom(bytebuffer, 0, 0, bytebuffer.Length);
                Debug.Log("WiiSaveNVFile");
                // For slot 2 the path is the home directory followed by "/S2data.bin".
                yield return StartCoroutine(_NVAccess.WiiSaveNVFileOnly(NVDirectory.home + "/" + "S" + pSlotIndex + "data.bin", mBuffer));

                mIsSaving = false;
            }
            else
            {
                Debug.LogError("Can not save multiple files simultaneously ");
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////////
    // Load wii user icon .bin file code block
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator LoadWiiUserIconData()
    {
        Debug.Log("LoadWiiUserIconData");

        // CheckFile reports through _NVAccess.mFileCheck, read only after the coroutine finishes.
        yield return StartCoroutine(_NVAccess.CheckFile(NVDirectory.home + "/" + "Icondata.bin"));

        if (_NVAccess.mFileCheck == true) {

            yield return StartCoroutine(_NVAccess.WiiLoadNVFile(NVDirectory.home + "/" + "Icondata.bin"));

            {
                // Copies the full 1024 * _BufferSize bytes from the access component's buffer,
                // whatever the file's length, and hands them to the icon parser.
                byte[] to = new byte[1024 * _BufferSize];
                _NVAccess._Buffer.CopyTo(to, 0, 1024 * _BufferSize);
                bool fileToBeReset = WsWebService.LoadUserIconSaveData(to);

                // A false result from the parser shows NAND_07, whose A choice overwrites the file
                // with the data in memory.
                if (!fileToBeReset)
                {
                    Debug.Log("User icon data loading error! Prompt for reset user data file.");
                    SetSystemMessage(WiiState.NANDERROR, WiiMessage.NAND_07);
                }
            }
        }
        else
        {
            Debug.Log("User icon data not found/corrupt error! Prompt for reset user data file.");
            // A missing icon file is rebuilt from defaults and written, and NAND_07 is still shown
            // so the user is told.
            WsWebService.InitUserIconSaveData();
            byte[] bytebuffer = WsWebService.SaveUserIconSaveData();
            mBuffer.CopyFrom(bytebuffer, 0, 0, bytebuffer.Length);

            yield return StartCoroutine(_NVAccess.WiiSaveNVFile(NVDirectory.home + "/" + "Icondata.bin", mBuffer));

            SetSystemMessage(WiiState.NANDERROR, WiiMessage.NAND_07);
        }
    }

    /////////////////////////////////////////////////////////////////////////////
    // Load wii user .bin file code block
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator LoadWiiUserData()
    {
        // Same flow as the icon load, but the file name comes from pSlotIndex; an invalid slot
        // skips everything, including setting mIsLoaded.
        if (pSlotIndex > 0 && pSlotIndex <= mSlotCount)
        {
            Debug.Log("LoadWiiUserData");
            yield return StartCoroutine(_NVAccess.CheckFile(NVDirectory.home + "/" + "S" + pSlotIndex + "data.bin"));

            if (_NVAccess.mFileCheck == true)
            {
                yield return StartCoroutine(_NVAccess.WiiLoadNVFile(NVDirectory.home + "/" + "S" + pSlotIndex + "data.bin"));

                byte[] to = new byte[1024 * _BufferSize];
                _NVAccess._Buffer.CopyTo(to, 0, 1024 * _BufferSize);
                bool fileToBeReset = WsWebService.LoadGameSaveData(to);

                if (!fileToBeReset)
                {
                    Debug.Log("User data loading error! Prompt for reset user data file.");
                    SetSystemMessage(WiiState.NANDERROR, WiiMessage.NAND_07);
                }
            }
            else
            {
                Debug.Log("User data not found/corrupt error! Prompt for reset user data file.");
                WsWebService.InitGameSaveData();
                byte[] bytebuffer = WsWebService.SaveGameSaveData();
                mBuffer.CopyFrom(bytebuffer, 0, 0, bytebuffer.Length);

                yield return StartCoroutine(_NVAccess.WiiSaveNVFile(NVDirectory.home + "/" + "S" + pSlotIndex + "data.bin", mBuffer));

                SetSystemMessage(WiiState.NANDERROR, WiiMessage.NAND_07);
            }
      
            // Set after both the success and the error paths, so it marks that the load attempt
            // has ended rather than that the data parsed.
            mIsLoaded = true;
        }
    }

    private void EnterHomeState()
    {
        // Stops any movie and switches the mixer from the game volume to the user's volume for the
        // home menu.
        WiiMoviePlayer.Stop();

        mGameVolume = SnChannel.pGlobalVolume;
        SnChannel.pGlobalVolume = pOriginalUserVolume;
    }

    private void ExitHomeState()
    {
        // Reads the master volume back, since it may have changed in the home menu, before
        // restoring the game volume.
        pOriginalUserVolume = WiiAX.masterVolume;
        SnChannel.pGlobalVolume = mGameVolume;
    }


	//////////////////////////////////////////
	// Awake is called first
	//////////////////////////////////////////
	void Awake()
	{
		// The object survives scene loads, and the static buffer is created only once, so a second
		// instance reuses the same 32-byte-aligned MEM2 buffer.
		mWiiFrameInstance = this;
        pOriginalUserVolume = WiiAX.masterVolume;

		DontDestroyOnLoad(gameObject);
		
		if(mBuffer == null)
		{
            //setup alignedbuffer size
            //size = 1024 * _BufferSize
            //1024 = 1 unit 'A' charactor(byte:1)

			mBuffer = new AlignedBuffer(1024 * _BufferSize, AlignedBuffer.Memory.MEM2, 32);
		}
	}

	//////////////////////////////////////////
	// Start is called after Awake
	//////////////////////////////////////////
	IEnumerator Start()
	{
        // Resets the auto-save base time and the frame counters, then starts the state machine in
        // STARTUP with no message.
        mLastcheckTime = Time.time;
        mFrameCount = mFrameTrigger = 0;

        pWiiState = WiiState.STARTUP;
        pWiiMessage = WiiMessage.NO_ERROR;
        // Cleared directly, because the pWiiMessage setter only records a value when nothing is
        // remembered and would keep an older message.
        mPrvWiiMessage = WiiMessage.NO_ERROR;
        
        mWindowHeight = _WindowRect.height;

		Debug.Log("WiiFrameUpdate Start()");
		// The file access component is added by type name, and it receives the banner and icons
		// before any NAND call.
		_NVAccess = (WiiNVFileAccess)gameObject.AddComponent("WiiNVFileAccess");
		Debug.Log("WiiNVFileAccess Start()");

		_NVAccess._Banner = _Banner;
		_NVAccess._Icons = new Texture2D[_Icons.Length];
		
		for(int i = 0; i < _Icons.Length; i++)
		{
			_NVAccess._Icons[i] = _Icons[i];
		}
		
		yield return StartCoroutine(_NVAccess.WiiGetNVStatus());
        mStartComplete = false;
        // The first slot file serves as the marker for whether save data already exists.
        yield return StartCoroutine(_NVAccess.CheckFile(NVDirectory.home + "/" + "S" + "1" + "data.bin"));

        if (_NVAccess.mFileCheck == false)
        {
            // This check can move the state to NANDERROR, which the next test reads to decide
            // whether default files may be written.
            yield return StartCoroutine(_NVAccess.NANDMemoryRequiredCheck(6, 5));

            // Need to create default data?
            if (pWiiState != WiiState.NANDERROR)
            {
                // Held for the whole creation so Update neither starts other saves nor resets,
                // shuts down or opens the home menu meanwhile.
                mIsSaving = true;

                WsWebService.InitUserIconSaveData();
                byte[] bytebuffer1 = WsWebService.SaveUserIconSaveData();
                mBuffer.CopyFrom(bytebuffer1, 0, 0, bytebuffer1.Length);
                yield return StartCoroutine(_NVAccess.WiiSaveNVFile(NVDirectory.home + "/" + "Icondata.bin", mBuffer));

                WsWebService.InitGameSaveData();
                byte[] bytebuffer2 = WsWebService.SaveGameSaveData();
                mBuffer.CopyFrom(bytebuffer2, 0, 0, bytebuffer2.Length);

                // The same default game data, still in mBuffer, is written to every slot file from
                // S1 to S3.
                for (int lop = 1; lop <= mSlotCount; lop++)
                {
                    yield return StartCoroutine(_NVAccess.WiiSaveNVFile(NVDirectory.home + "/" + "S" + lop + "data.bin", mBuffer));
                }

                // Save banner file if needed
                Debug.Log("create Banner to WiiNVFileAccess");
                yield return StartCoroutine(_NVAccess.WiiNVCreateBannerFile());

                mIsSaving = false;
                // Only in a debug editor session is slot 1 chosen automatically; on the console
                // pSlotIndex keeps its stored value until LoadUserDataBySlot is called.
                if (Application.isEditor && Debug.isDebugBuild) pSlotIndex = 1;
                mStartComplete = true;
                Debug.Log("-=-=-=-=-=-=-=-=-=-=-=-=-=-= " + "WiiFrameUpdate" + " -- " + "Start" + " Finished with new data!!!");
            }
            else
            {
                // mStartComplete is set only in Start, so in this case Update never starts timed
                // slot saves or slot loads for the rest of the run.
                mStartComplete = false;
                Debug.Log("-=-=-=-=-=-=-=-=-=-=-=-=-=-= " + "WiiFrameUpdate" + " -- " + "Start" + " can not create new data!!!");
            }
        }
        else
        {
            // With existing data only the icon file is read here; slot data waits for
            // LoadUserDataBySlot, except in a debug editor session, which loads slot 1.
            yield return StartCoroutine(LoadWiiUserIconData());

            if (Application.isEditor && Debug.isDebugBuild)
            {
                pSlotIndex = 1;
                Debug.Log("load data file from WiiNVFileAccess");
                yield return StartCoroutine(LoadWiiUserData());
            }
            mStartComplete = true;
            Debug.Log("-=-=-=-=-=-=-=-=-=-=-=-=-=-= " + "WiiFrameUpdate" + " -- " + "Start" + " Finished with existing data!!!");
        }
	}

	//////////////////////////////////////////
    //Update is called every frame, if the MonoBehaviour is enabled.
	//////////////////////////////////////////			
	void Update()
	{
        // A timed save needs a pending request, the interval passed, startup finished and no save
        // running. Example: with mLastcheckTime 10 and _AutoSaveSeconds 120, a request made at 50
        // runs on the first frame after 130.
        if (mToBeSaved & Time.time > (mLastcheckTime + _AutoSaveSeconds) && mStartComplete && !mIsSaving)
        {
            Debug.Log("Time.time: " + Time.time + ", mLastcheckTime: " + mLastcheckTime + ", _AutoSaveSeconds: " + _AutoSaveSeconds);
            // The timestamp and flag are updated before the coroutine starts, so the next frame
            // cannot start a second save.
            mLastcheckTime = Time.time;
            mToBeSaved = false;
            StartCoroutine(SaveWiiUserData());
        }

        // If a slot save started above in this frame, mIsSaving is already true and the icon save
        // waits for a later frame.
        if (mIconToBeSaved && !mIsSaving)
        {
            mIconToBeSaved = false;
            StartCoroutine(SaveWiiUserIconData());
        }

        // Load requests made during startup wait here until Start has set mStartComplete.
        if (mToBeLoaded && mStartComplete)
        {
            mToBeLoaded = false;
            StartCoroutine(LoadWiiUserData());
        }

        // Controller input is polled once per frame; remote 0's values feed the error states and
        // the NAND prompts below.
        WiiMote.GetWiiRemoteInput();
        WiiRemote remote = WiiMote.GetWiiRemoteValues(0);

        // Sets at most one button bit per frame, which the switch below acts on in this same
        // frame.
        if (WiiFrameStateCheck())
        {
            // Button was checked in WiiFrameStateCheck() function.
        }

		switch(pWiiState)
		{
            case WiiState.READY:

                // If HOME button is pressed,
                if ((mSystemFlags & WiiSystemFlags.HOME_BUTTON) != 0)
                {
                    // A HOME press during a loading screen is dropped by clearing its bit, and the
                    // reset and power checks below still run.
                    if (WiiLoadingScreen.pActive)
                    {
                        mSystemFlags = mSystemFlags & (~WiiSystemFlags.HOME_BUTTON);
                    }
                    else
                    {
                        EnterHomeState();
                        pWiiState = WiiState.HOME;
                        Debug.Log("hb=hb=hb=hb=hb=hb=hb=hb=hb=hb=hb=hb SETUP HOME MENU STATE");                        
                        // Leaving the switch here skips the reset and power checks for this frame.
                        break;
                    }
                }

                if ((mSystemFlags & WiiSystemFlags.RESET_BUTTON) != 0)
                {
                    pWiiState = WiiState.RESET;
                }
                else if ((mSystemFlags & WiiSystemFlags.POWER_BUTTON) != 0)
                {
                    pWiiState = WiiState.SHUTDOWN;
                }

                break;

            case WiiState.HOME:
                // The home menu waits until no save is running; the HOME bit is cleared only once
                // the menu is shown, and ENDHOME restores the volume on the next frame.
                if (!mIsSaving)
                {
                    Debug.Log("hb=hb=hb=hb=hb=hb=hb=hb=hb=hb=hb=hb SHOW HOME MENU");
                    
                    WiiHomeMenu.Show();
                    mSystemFlags = (WiiSystemFlags)((int)mSystemFlags & ~(int)WiiSystemFlags.HOME_BUTTON);
                    pWiiState = WiiState.ENDHOME;
                }
                break;

            case WiiState.ENDHOME:
                Debug.Log("hb=hb=hb=hb=hb=hb=hb=hb=hb=hb=hb=hb END HOME MENU STATE");

                ExitHomeState();
                pWiiState = WiiState.READY;

                break;

            case WiiState.RESET:

                // Reset waits for any save to finish, stops controller functions and clears
                // persistent values before restarting; WAIT then does nothing on later frames.
                if (!mIsSaving)
                {
                    WiiMote.StopWiiContollersFunctions();
                    WiiPersistentTypes.ClearAll();
                    WiiOS.Restart(0);
                    pWiiState = WiiState.WAIT;
                }
                break;

            case WiiState.SHUTDOWN:

                // Shutdown also waits for any save, then parks the machine in WAIT.
                if (!mIsSaving)
                {
                    WiiMote.StopWiiContollersFunctions();
                    WiiOS.ShutdownSystem();
                    pWiiState = WiiState.WAIT;
                }
                break;

            case WiiState.STARTUP:
                {
                    // Controller status is polled for one frame; the READY request may be
                    // redirected at once if a message is already pending.
                    WiiMote.GetWiiContollersStatus();
                    pWiiState = WiiState.READY;
                }
                break;

            case WiiState.WAIT:
                break;

            case WiiState.DVDERROR:                
                break;

            case WiiState.FATALERROR:
                break;

            case WiiState.WIIMOTEERROR:

                // Once remote 0 reports no error, the message is cleared through SetSystemMessage,
                // which may bring back a remembered NAND message instead.
                if (remote.error == WiiErrorStatus.ERR_NONE)
                    SetSystemMessage(WiiState.READY, WiiMessage.NO_ERROR);

                // If HOME button is pressed,
                if ((mSystemFlags & WiiSystemFlags.HOME_BUTTON) != 0)
                {
                    EnterHomeState();
                    pWiiState = WiiState.HOME;
                    Debug.Log("hb=hb=hb=hb=hb=hb=hb=hb=hb=hb=hb=hb SETUP HOME MENU STATE");
                }
                else if ((mSystemFlags & WiiSystemFlags.RESET_BUTTON) != 0)
                {
                    pWiiState = WiiState.RESET;
                }
                else if ((mSystemFlags & WiiSystemFlags.POWER_BUTTON) != 0)
                {
                    pWiiState = WiiState.SHUTDOWN;
                }

                break;
			
			case WiiState.NANDERROR:											
                // If HOME button is pressed.
                if ((mSystemFlags & WiiSystemFlags.HOME_BUTTON) != 0)
                {
                    EnterHomeState();
                    pWiiState = WiiState.HOME;
                    Debug.Log("hb=hb=hb=hb=hb=hb=hb=hb=hb=hb=hb=hb SETUP HOME MENU STATE");
                }
                else if ((mSystemFlags & WiiSystemFlags.RESET_BUTTON) != 0)
                {
                    Debug.LogWarning(" =============================== System FLAG WiiState.RESET ==========================");
                    pWiiState = WiiState.RESET;
                }
                else if ((mSystemFlags & WiiSystemFlags.POWER_BUTTON) != 0)
                {
                    Debug.LogWarning(" =============================== System FLAG WiiState.SHUTDOWN ==========================");
                    pWiiState = WiiState.SHUTDOWN;
                }
                else
                {
                    // Check button esle ...
                    if (mWiiMessage == WiiMessage.NAND_02 || mWiiMessage == WiiMessage.NAND_03)
                    {
                        // NAND_02 and NAND_03 accept A only after the message has been up for 1.5
                        // seconds, then leave for the data manager.
                        if (pIsErrorMsgCanBeSkipped &&
                            remote.GetButtonDown(WiiButton.A))
                        {
                            WiiOS.ReturnToDataManager();
                        }
                    }
                    else if (mWiiMessage == WiiMessage.NAND_07)
                    {
                        if (pIsErrorMsgCanBeSkipped)
                        {
                            // NAND_07 offers two choices. A forces a save right away, which
                            // overwrites the file with the data in memory: the slot's, or the icon
                            // file's while no slot is chosen. B returns to the system menu. In the
                            // editor, holding the d key stands in for A.
                            if (remote.GetButtonUp(WiiButton.A) ||
                                Application.isEditor && Input.GetKey("d"))
                            {
                                // The resulting slot save calls SetSystemMessage with NO_ERROR,
                                // which removes this prompt once the save coroutine begins.
                                ForcedSaveRecord3();
                                if (pSlotIndex < 1)
                                {
                                    SaveUserIconFile();
                                }
                            }
                            else if (remote.GetButtonUp(WiiButton.B))
                            {
                                WiiOS.ReturnToMenu();
                            }
                        }
                    }
                }
				
                break;
		}

        // The counter is unsigned and keeps counting while in WAIT or error states, since no case
        // returns early.
        mFrameCount++;
    }

    /// <summary>
    /// Checks run in priority order and return at the first hit, so only one button bit is set per
    /// frame, and the error check runs only on frames with no button event.
    /// </summary>
    private bool WiiFrameStateCheck()
    {        
        // Checks if controller has the HOME menu button
        if (WiiMote.WiiRemoteCheckForHomeButton())
        {
            mSystemFlags |= WiiSystemFlags.HOME_BUTTON;
            return true;
        }

        // Checks if the reset button
        if (WiiOS.resetButtonState)
        {
            mSystemFlags |= WiiSystemFlags.RESET_BUTTON;
            return true;
        }

        // Checks if the power button
        if (WiiOS.powerButtonState)
        {
            mSystemFlags |= WiiSystemFlags.POWER_BUTTON;
            return true;
        }

        // Check drive and remote wiimote error
        if (WiiCheckErrorState() != 0)
        {
            return true;
        }

        return false;
    }

    private uint WiiCheckErrorState()
    {
        // Check drive status
        if ((mFrameCount % 7) == 0)
        {
            if (WiiDrive.state == WiiDrive.State.FatalError)
            {
                Debug.LogError("WiiMessage.DISC_04, WiiDrive.State.FatalError");
            }
            else if (WiiDrive.state == WiiDrive.State.WrongDisk)
            {
                Debug.LogError("WiiMessage.DISC_02, WiiDrive.State.WrongDisk");
            }
            else if ((uint)WiiDrive.state == 4)// DVD_STATE_NO_DISK = 0x04 
            {
                Debug.LogError("WiiMessage.DISC_01, WiiDrive.State.NoDisk");
            }
            else if ((uint)WiiDrive.state == 11)     //DVD_STATE_RETRY = 0x0b
            {
                Debug.LogError("WiiMessage.DISC_03, WiiDrive.State.Retry");
            }
        }

        // Check remote wiimotes
        if ((mFrameCount % 15) == 0)
        {
            // Every fifteenth frame the packed controller status is read; zero means no controller
            // needs attention.
            uint controllerstatus = WiiMote.GetWiiContollersStatus();

            if (controllerstatus != 0)
            {
                for (int loop = 0; loop < 4; loop++)
                {
                    // Byte n of the status belongs to controller n. For example, status 0x00000300
                    // gives 0 for controller 0 and 3 for controller 1, which selects CONT_10. A
                    // later controller's code overwrites an earlier one's.
                    long wiiControllerStatus = (controllerstatus & (0xff << (loop * 8))) >> (loop * 8);

                    switch(wiiControllerStatus)
                    {
                        case 1:
                            // These assignments write the fields directly, bypassing the setters,
                            // so mPrvWiiMessage and the message timer are left unchanged.
                            mWiiMessage = WiiMessage.CONT_09;
                            mWiiState = WiiState.WIIMOTEERROR;
                            break;
                        
                        case 2:
                            mWiiMessage = WiiMessage.CONT_09;
                            mWiiState = WiiState.WIIMOTEERROR;
                            break;
                        
                        case 3:
                            mWiiMessage = WiiMessage.CONT_10;
                            mWiiState = WiiState.WIIMOTEERROR;
                            break;
                        
                        case 4:
                            mWiiMessage = WiiMessage.CONT_10;
                            mWiiState = WiiState.WIIMOTEERROR;
                            break;
                        
                        case 5:
                            mWiiMessage = WiiMessage.CONT_05;
                            mWiiState = WiiState.WIIMOTEERROR;
                            break;
                    }
                }
            }

            // Channels 1 to 3 reporting no error are disconnected on each of these checks; channel
            // 0 is not touched.
            for (uint loop = 1; loop < 4; loop++) {
                if (WiiInput.GetControllerState(loop).error == WiiErrorStatus.ERR_NONE) {
                    WiiInput.Disconnect(loop);
                }
            }
        }

        return 0;
    }

    private void OnGUI()
    {
        // 通訊錯誤，因為安裝在最後一個 wii disk, editor bug
        if ((Application.isEditor && Debug.isDebugBuild) &&
            mWiiState == WiiState.WIIMOTEERROR)
        {
            // In a debug editor session a controller error message is cleared on every GUI pass
            // instead of drawn, while the state stays WIIMOTEERROR.
            pWiiMessage = WiiMessage.NO_ERROR;
            return;
        }

        if (pWiiMessage != WiiMessage.NO_ERROR)
        {
            if (mErrorMsgStartTime == 0.0f)
            {
                // Stamped on the first draw of each message; pIsErrorMsgCanBeSkipped counts the
                // 1.5-second delay from here.
                mErrorMsgStartTime = Time.time;
            }

            GUI.depth = 0;
            GUI.skin = _WiiErrorSkin;

            Color panelColor = new Color(1, 1, 1, 0.85f);
            GUI.backgroundColor = panelColor;
            // GUI.Window returns the rect after dragging. The height and x are then reset, so the
            // window stays centered: with a 640-pixel screen and a 400-pixel window, x becomes
            // 120.
            _WindowRect = GUI.Window(_WindowID, _WindowRect, OnGUIinfo, "");

            // Dynamically decide the height of the window.
            _WindowRect.height = mWindowHeight;
            // Dynamically decide the x of the window.
            _WindowRect.x = Screen.width / 2 - _WindowRect.width / 2;

            GUI.backgroundColor = Color.white;
        }
    }

    private Texture2D GetButtonTexture(string inCode)
    {
        Texture2D tex = null;

        // Linear search by button name; the first match wins, and a code with no image logs an
        // error and returns null.
        for (int i = 0; i < _ButtonImages.Length; i++)
        {
            if (_ButtonImages[i]._ButtonName == inCode)
            {
                tex = _ButtonImages[i]._ButtonTexture;
                break;
            }
        }

        if (tex == null)
        {
            Debug.LogError("xXxXxXxXxXxXxXxXxXxXxXxXxXxXxXxXxXxX for code " + inCode + " texture Not Found xXxXxXxXxXxXxXxXxXxXxXxXxXxXxXxXxXxX");
        }

        return tex;
    }

    /// <summary>
    /// Lays out the current message from the WiiMessages tables: WiiDisplayStringIndex gives its
    /// first line and WiiDisplayStringLines its line count.
    /// </summary>
    private void OnGUIinfo(int inWindowID)
    {
        bool displayOkMessage = false;
        bool displayYesNo = false;

        // Item Box Placement (*90*)
        float _xOffset = 20;
        float _yOffset = 70;

        // Image Placement
        float _yImage = 50;

        string _displayMessage = "";
        string _displayYesNoMessage = "";
        string _displayOkMessage = "";

        // outputs one line of the WiiDisplayMessage strings
        for (int strCount = 0; strCount < WiiMessages.WiiDisplayStringLines[(int)pWiiMessage]; strCount++)
        {
            // Lines starting with '*' are not drawn and do not move the text or the image row.
            if (WiiMessages.WiiDisplayMessages[WiiMessages.WiiDisplayStringIndex[(int)pWiiMessage] + strCount][0] == '*')
            {
                continue;
            }

            if (WiiMessages.WiiDisplayMessages[WiiMessages.WiiDisplayStringIndex[(int)pWiiMessage] + strCount][0] == '*')
            {
                continue;
            }
            
            // Each drawn line moves the text block up 10 pixels and, except for NAND_07, the image
            // row down 8. With three lines the text starts at y 40 and the images at y 74.
            _yOffset = _yOffset - 10;
            
            if (pWiiMessage != WiiMessage.NAND_07) {
                _yImage = _yImage + 8;
            }
            string _String = WiiMessages.WiiDisplayMessages[WiiMessages.WiiDisplayStringIndex[(int)pWiiMessage] + strCount];

            // Build a string of what images we need to draw and at what x spot they need to be at
            while (true)
            {
                // Tokens are handled from the last '{' backward, so measuring the text before each
                // token is not shifted by a replacement made later in the line.
                int temp = _String.LastIndexOf("{");

                if (temp < 0)
                    break;

                string curstr = _String.Substring(0, temp);
                // The image's x is the measured width of the text before the token plus 24, so it
                // lands over the spaces that replace the token.
                Vector2 _LayoutSizes = GUI.skin.GetStyle("Label").CalcSize(new GUIContent(curstr));

                if (pWiiMessage == WiiMessage.NAND_07)
                {
					float textSize = GUI.skin.GetStyle("Label").CalcSize(new GUIContent(curstr)).y;
                    // For NAND_07 the image row moves down by the height of the text before each
                    // token instead of the fixed 8 per line.
                    _yImage = _yImage + textSize;
                }
                curstr = _String.Substring((temp + 1), 1);

                Rect _pos = new Rect((_LayoutSizes.x + 24), _yImage, 25, 25);
                GUI.Label(_pos, GetButtonTexture(curstr));

                // The three-character token starting at '{' has the button code as its second
                // character; every copy of it in the line becomes five spaces.
                string matchstr = _String.Substring(temp, 3);
                _String = _String.Replace(matchstr, "     ");
            }
            _displayMessage += _String;
            _displayMessage += "\n";
        }

		GUIContent _content = new GUIContent(_displayMessage);
		// The rect is sized for the whole message at the window's width, then placed at x 20 and
		// at the y left by the per-line offsets.
		Rect _layoutsize = GUILayoutUtility.GetRect(_content, new GUIStyle(), GUILayout.Width(_WindowRect.width));	
		_layoutsize.x = _xOffset;
		_layoutsize.y = _yOffset;
		GUI.Label(_layoutsize, _displayMessage);		
        
        if (displayYesNo)
        {
            Rect _pos1 = new Rect(100, 100, 70, 40);
            if (GUI.Button(_pos1, _displayYesNoMessage))
            {
            }
        }

        if (displayOkMessage)
        {
            Rect _pos2 = new Rect(200, 100, 70, 40);
            if (GUI.Button(_pos2, _displayOkMessage))
            {
            }
        }
    }
}
