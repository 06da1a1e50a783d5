/*
 * Runs one timed push level from load to result. PlayLevel loads a level scene additively, and
 * Update polls until a root object with the level's name exists. ContinuePlayLevel then reads that
 * object's PpLevelInfo, resets the timer and counters, places the avatar and, until a tutorial has
 * finished, starts the tutorial chain. Once pCanGameStart is set, Update runs a three-second
 * countdown and then ticks the game clock down, showing a fail dialog at zero. Each Kill call
 * counts one pushed object, and when all Rigidbodies counted at load are done, LevelOver records
 * score, time and sand dollar rewards.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiPushToolbar : UiToolbar
{
    /// <summary>
    /// Start writes this into the avatar controller's current state data and keeps the old value in
    /// mPrevPushPower.
    /// </summary>
    public float _AvatarPushPower = 5f;

    public AudioClip  _CountdownSound; //Sound played in countdown
    public bool   _CanDelete = true; // Is the game can be deleted
    public string   _ModuleName = "PearlPush";
    
    /// <summary>
    /// Countdown length in seconds. Update treats mCountdown equal to this value as a countdown
    /// that was just reset and has not ticked yet.
    /// </summary>
    private const float MAX_Countdown = 3f;
    public float _GameTime;

    public int _GameId = 8;
    public int _PairID = 1001;
    public string _FirstTimeTutName = "tnPearlPushFirstTime";
    public string _RevisitTutName = "tnPearlPushRevisit";
    public int  _WDIncrementFactor=1; //score card	
    public int  _GDIncrementFactor=1;
    /// <summary>
    /// Once fewer than this many seconds remain, the looping countdown sound plays.
    /// </summary>
    private float WARNING_TIME=10;

    public string[]    _LevelNames; // Level name
    public int    _CurrentLevel;
    public string   _Avatar;
    public string   _ReturnMarker;
    public string   _NextLevel;
    public string   _MessageFail;
    public string   _MessageBecomeMember;
    public string   _MessageFinishedAll;
    public AudioClip  _BackgroundMusic;
    public AudioClip _GoalSFX;
    public AudioClip _HelpSFX;
    public TextAsset _TutorialXML;    
    public GameObject _TutorialWii;


    [System.NonSerialized]
    public GameObject mCurrentLevelGroup;
    /// <summary>
    /// PlayLevel sets this and AdditiveLevelLoaded clears it once the level root is found. While it
    /// is true, Update retries the lookup every frame.
    /// </summary>
    private bool mAdditiveLevelReady;
    /// <summary>
    /// Entry of _LevelNames for the current level. It is used both as the scene to load and as the
    /// name of the root GameObject searched for afterwards.
    /// </summary>
    private string mAdditiveLevelName;
    /// <summary>
    /// Total seconds for the current level, taken from PpLevelInfo._GameTime. Restart copies it
    /// into mGameTime, and ResetTime shifts it.
    /// </summary>
    private float mMaxTime;

    private GameObject mAvatar;
    private AvAvatarController mController;
    private float mPrevPushPower;
    private CoIdleManager mIdleManager;

    private bool mIsTutorialPlayed;
    private bool mIsLongIntroPlaying   = false;
    private bool mIsLongIntroPlayed    = false;
    private bool mIsShortIntroPlaying     = false;

    public CoIdleManager pIdleManager
    {
        get
        {
            if (mIdleManager == null)
                mIdleManager = GetComponent(typeof(CoIdleManager)) as CoIdleManager;

            return mIdleManager;
        }
    }

    // Game score
    private float       mGameTime; // User current game time		

    private bool   mHasWrittenToDatabase = false;
    public bool pHasWrittenToDatabase
    {
        get{ return mHasWrittenToDatabase;}
    }

    private bool   mGameActive = true;
    public float pTimeTaken
    {
        // Elapsed time plus one second: with mMaxTime 120 and mGameTime 45.5 left, the result is
        // 120 - 45.5 + 1 = 76.5.
        get { return mMaxTime - mGameTime + 1;}
    }

    private bool	mIsWiiTutorialDone = false;
    public bool pIsWiiTutorialDone
    {
        get{ return mIsWiiTutorialDone; }
        set{ mIsWiiTutorialDone = value; }
    }

    private List< GameObject > mRollObject = new List< GameObject >();

    private static UiPushToolbar mInstance = null;
    /// <summary>
    /// Lazily looks up the "PfUiToolbar" object and caches its UiPushToolbar. It returns null while
    /// that object does not exist, and retries on the next access.
    /// </summary>
    public static UiPushToolbar pInstance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject lGameObj = GameObject.Find("PfUiToolbar");
                if (!lGameObj)
                    return null;

                mInstance = lGameObj.GetComponent(typeof(UiPushToolbar)) as UiPushToolbar;
            }

            return mInstance;
        }
    }

    private bool mCanGameStart = false; // canGameStart 
    public bool pCanGameStart
    {
        get{ return mCanGameStart;}
        // Setting true, with an avatar present, also enables avatar input and puts the avatar in
        // IDLE. Update does nothing past the idle check until this is true.
        set
        {
            mCanGameStart = value;
            if (value && AvAvatar.pObject)
            {
                AvAvatar.pInputEnabled = true;
                AvAvatar.pState = AvAvatarState.IDLE;
            }
        }
    }

    private RewardSystem  mRewardSystemScript;
    public RewardSystem pRewardSystemScript
    {
        get
        {
            
            if(mRewardSystemScript==null)
            {
                GameObject go = GameObject.Find("PfRewardSystem");
                if(go != null)
                    mRewardSystemScript = go.GetComponent(typeof(RewardSystem)) as RewardSystem;
            }
            return mRewardSystemScript;
        }
    }

    private bool mIsGamePaused = false;

    private GameObject mRadar;
    private Radar mRadarScript;
    private float mCountdown;
    private int mStartCount;
    private int mCount;

    private UiItem mBackBtn;
    private UiItem mHelpBtn;

    private bool 	mHSIsHighScore = false;
    private AudioSource mCountdownSound;
    private UiItem mUiRadar = null;

    public bool pIsGameActive
    {
        get
        {
            return mGameActive;
        }
    }
    public bool pIsGamePaused     
    {
        get
        {
            return mIsGamePaused;
        }
    }
    private GameObject pRadar
    {
        get
        {
            if (!mRadar)
            {
                mRadar = (GameObject)GameObject.Find("PfRadar");
                return mRadar;
            }
            return mRadar;
        }
    }

    public Radar pRadarScript
    {
        get
        {
            if (!mRadarScript)
                mRadarScript = pRadar.GetComponent(typeof(Radar)) as Radar;

            return mRadarScript;
        }
    }

    /// <summary>
    /// Built lazily from every PpPushObject under the current level group, without duplicates. It
    /// is rebuilt only while the list is empty, so code that wants a fresh scan assigns an empty
    /// list.
    /// </summary>
    public List<GameObject> pRollObject
    {
        get
        {
            if (mRollObject.Count <= 0 && mCurrentLevelGroup != null)
            {

                Component[] lComponents = mCurrentLevelGroup.GetComponentsInChildren(typeof(PpPushObject));
               foreach (Component lComponent in lComponents)
               {
                   if (!mRollObject.Contains(lComponent.gameObject))
                        mRollObject.Add(lComponent.gameObject);
               }
            }
            return mRollObject;
        }

        set
        {
            mRollObject = value;
        }
    }

    public void ShowToolbar(bool iShow)
    {
        Show(iShow);
    }

    /// <summary>
    /// The -1 level makes the first PlayLevel call always load a scene, because no valid index
    /// equals it.
    /// </summary>
    public override void Start()
    {
        _CurrentLevel = -1;
		ShowToolbar( false );
        Debug.Log( "ENTERED THIS SECTION " );
        PpPlayerInfo.pInstance.pHighestCompletedLevel = -1;
        UiPpSelectLevel.pInstance.pIsShortHelp = false;
        UiPpSelectLevel.pInstance.enabled = true;
        mAvatar = GameObject.Find(_Avatar);
        if (mAvatar)
            mController = (AvAvatarController)mAvatar.GetComponent("AvAvatarController");

        if (mController)
        {
            mController.enabled = true;
            // The previous push power is saved before this component overrides it with
            // _AvatarPushPower.
            mPrevPushPower = mController.pCurrentStateData._PushPower;
            mController.pCurrentStateData._PushPower = _AvatarPushPower;
        }

        // Needs both "PfAvatarCamera" and the _Avatar object to exist. If either is missing, the
        // lookups below throw.
        CaAvatarCam lCaAvatarCam = (CaAvatarCam)GameObject.Find("PfAvatarCamera").GetComponent("CaAvatarCam");
        lCaAvatarCam.enabled = true;
        lCaAvatarCam._Avatar = mAvatar.transform;

        // The countdown clip gets its own looping AudioSource on this object, so Update can start
        // and stop it by checking isPlaying.
        mCountdownSound = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        mCountdownSound.clip = _CountdownSound;
        mCountdownSound.playOnAwake = false;
        mCountdownSound.loop = true;
        mCountdownSound.rolloffFactor = 0.0f; // disable distance attenuation

        AvAvatar.pInputEnabled = false;

        UiPpSelectLevel.pInstance.pIsShortHelp = false;
        UiPpSelectLevel.pInstance.enabled = true;
    }

    public override void Initialize()
    {
        base.Initialize();
        AvAvatar.pToolbar = gameObject;
        mBackBtn = FindItem("BackBtn");
        mHelpBtn = FindItem("HelpBtn");
    }

    /// <summary>
    /// Reverses LaunchHighScoreMenu: it clears the flag, resumes play, and shows the level selector
    /// and the toolbar again.
    /// </summary>
    private void OnHighScoresDone() 
    {       
        mHSIsHighScore = false;
        ResumeGame();
        UiPpSelectLevel.pInstance.enabled = true;
        ShowToolbar( true );
    }

    /// <summary>
    /// The mHSIsHighScore flag stops a second launch from pausing again while the menu is already
    /// up.
    /// </summary>
    public void LaunchHighScoreMenu()
    {
        if (mHSIsHighScore)
            return;

        Show(false);
        PauseGame();
        if(UiPpSelectLevel.pInstance.enabled)
        {
            UiPpSelectLevel.pInstance.enabled = false;
        }
        mHSIsHighScore = true;
    }

    public void PlayBackgroundMusic()
    {
        // Loops on the "Music_Pool" channel at half volume. The timeout path later lowers this
        // pool to 0.1.
        SnIChannel lChannel = SnChannel.Play(_BackgroundMusic, "Music_Pool", true);
        lChannel.pAudioSource.loop = true;
        lChannel.pVolume = 0.5f;
    }

    public override void Update()
    {
        // Level loading is polled before any game gating, so a level can finish loading while the
        // game cannot start yet.
        base.Update();
        if (mAdditiveLevelReady)
        {
            AdditiveLevelLoaded();
        }

        // Only positive axis values reset the idle timers here.
        if (Input.GetAxis("Vertical") > 0.0f || Input.GetAxis("Horizontal") > 0.0f)
        {
            if (pIdleManager != null)
            {
                pIdleManager.ResetIdles();
            }
        }

        // Before the tutorial finishes, or while paused, neither the countdown nor the game clock
        // advances.
        if (!pCanGameStart)
            return;

        if (mIsGamePaused) {
            return;	
        }

        string uiItemName;
        UiItem item;

        // Countdown
        if (mCountdown == MAX_Countdown )
        {
            // Only the first tick after Restart lands here. It just moves mCountdown below 3 so
            // the display branch runs from the next frame.
            mCountdown -= Time.deltaTime;
        }
        else if (mCountdown >= 0)
        {
            // Each frame this hides the "CountDown" item for the truncated current value,
            // decrements, and shows the item for the new value. At dt 0.02, going from 2.01 to
            // 1.99 swaps "CountDown2" for "CountDown1", and the avatar stays inactive throughout.
            mAvatar.active = false;

            uiItemName = "CountDown";
            uiItemName += ((int)mCountdown).ToString();
            item = FindItem(uiItemName);

            if (item != null)
            {
                item.SetVisibility(false);
            }

            mCountdown -= Time.deltaTime;

            uiItemName = "CountDown";
            uiItemName += ((int)mCountdown).ToString();
            item = FindItem(uiItemName);

            // Returning here keeps the clock from running while a digit is showing. When
            // mCountdown goes negative, (int) truncates toward zero to "CountDown0", but that item
            // is not shown.
            if (mCountdown >= 0 && item != null)
            {
                item.SetVisibility(true);		
                return;
            }

            // Reached in the frame the countdown drops below zero. After that mCountdown stays
            // negative, so neither countdown branch runs again until Restart.
            mGameActive = true;
            mAvatar.active = true;				
        }

        if (mGameActive) {
            
            // The game clock counts down in seconds. Kill is ignored once mGameActive is false.
            mGameTime -= Time.deltaTime;
            if (mGameTime < 0) {

                mGameActive = false;
                // Timeout path: it ducks the music, stops the warning loop, disables the toolbar
                // and idles, shows the fail message and freezes the avatar in its idle animation.
                SnChannel.SetVolumeForPool(0.1f, "Music_Pool");
                if(mCountdownSound != null)
                {
                    mCountdownSound.Stop();
                }

                Disable();

                if (pIdleManager != null) {
                    pIdleManager.StopIdles();
                }

                UiPpGameOver.ShowDialog(pInstance._MessageFail);

                AvAvatar.PlayAnim("Idle", 0.0f, 0.0f, WrapMode.Loop, 1.0f);
                mController.enabled = false;
            }
            else 
            {
                UiText lGameTime = (UiText)FindItem("Time");
                string lTime = PpResource.ConvertSecToMinute(mGameTime);
                lGameTime.SetText( lTime );
                
                // The warning loop starts once under WARNING_TIME and stops again if ResetTime
                // pushes the clock back above it.
                if(mGameTime < WARNING_TIME)
                {
                    if(mCountdownSound.isPlaying == false)
                    {
                        mCountdownSound.Play();
                    }
                }
                else
                {
                    if(mCountdownSound.isPlaying == true)
                    {
                        mCountdownSound.Stop();
                    }
                }
            }		
        }
    }

    private void SetDBMessage()
    {
        // Requires a "PfUiNextLevel" object holding UiPpNextLevel. Enabling it shows the
        // next-level text.
        UiPpNextLevel uiNextLevelScript = (UiPpNextLevel) GameObject.Find("PfUiNextLevel").GetComponent("UiPpNextLevel");
        
        uiNextLevelScript.enabled = true;
        uiNextLevelScript.UpdateValues(DisplayTextFlag.NEXT_LEVEL, "Next Level is");
    }

    /// <summary>
    /// Adds the level's white and gold increments only for the flags passed in. SetRewardStatus
    /// runs whenever the reward system exists, even when no level info is returned.
    /// </summary>
    public void GiveRewards( bool whiteDollarEarned, bool goldDollarEarned )
    {
        if( pRewardSystemScript == null )
            return;

        LevelInfo levelInfo = pRewardSystemScript.GetLevelInfo();
        RewardLevelInfo rewardLevelInfo = pRewardSystemScript.GetRewardLevelInfo();
        if( levelInfo != null )
        {
            int score = pRewardSystemScript.pCurrentDifficulty;
            if( whiteDollarEarned )
            {
                levelInfo.IncrementWD( rewardLevelInfo._IncrSD );
            }
            if( goldDollarEarned )
            {
                levelInfo.IncrementGD( rewardLevelInfo._IncrGD );
            }
        }

        pRewardSystemScript.SetRewardStatus();
    }

    public UiItem pUiRadar
    {
        get
        {
            if (null == mUiRadar)
                mUiRadar = FindItem("AniRadar");
            return mUiRadar;
        }
    }
    /// <summary>
    /// Completion path, run by Kill when the last object is counted. It stops idles, voice-over and
    /// the timer, hides the radar, then records the result.
    /// </summary>
    private void LevelOver()
    {
        if (pIdleManager != null) {
            pIdleManager.StopIdles();
        }

        SnChannel.StopPool("VO_Pool");
        mGameActive = false;
        mCountdownSound.Stop();
        Disable();

        if(pRadarScript)pRadarScript.enabled=false;
        if (null != pUiRadar)
            pUiRadar.SetVisibility(false);

	    // The level selector is told to highlight the following level.
	    UiPpSelectLevel.pInstance.pLevelToHighlight = _CurrentLevel + 1 ;
        			
        // When a level at or above the highest completed one is finished, this clears the written
        // flag.
        if(_CurrentLevel >= PpPlayerInfo.pInstance.pHighestCompletedLevel)
        {
            mHasWrittenToDatabase = false;
        }

        PpLevelInfo lLevelInfo = mCurrentLevelGroup.GetComponent(typeof(PpLevelInfo)) as PpLevelInfo;
        // Score uses the object count, the elapsed time from pTimeTaken, and the level's gold
        // time.
        PpPlayerInfo.pInstance.pScore.UpdateScoreInfo(_CurrentLevel, mStartCount, pTimeTaken, lLevelInfo._GoldTime);
		pInstance.pRewardSystemScript.pCurrentActiveLesson=pInstance._CurrentLevel;
        SetDBMessage();

        int score = pRewardSystemScript.GetWDCount(pInstance._CurrentLevel);
        int scoreg = pRewardSystemScript.GetGDCount(pInstance._CurrentLevel);
        // Each dollar is granted only when the reward system's count for this level is still zero
        // or less and the level reports it as earned, so a replay that earned it before adds
        // nothing.
        GiveRewards( score <= 0 && lLevelInfo.pIsWhiteSandDollarEarned, scoreg <= 0 && lLevelInfo.pIsGoldSandDollarEarned );


        AvAvatar.pState = AvAvatarState.IDLE;

        AvAvatar.pInputEnabled = false;
        mController.enabled = false;
    }

    /// <summary>
    /// Called once per object that has been pushed out. The display shows the remaining count, for
    /// example 5 - 2 = 3.
    /// </summary>
    public void Kill()
    {
        if (!mGameActive)
            return;

        mCount++;
        SnChannel.Play(_GoalSFX);

        UiText lCount = (UiText)FindItem("Count");        
        int lText = mStartCount - mCount;
        lCount.SetText(lText.ToString());

        if (mStartCount == mCount) 
        {
            LevelOver();
        }              
    }

    /// <summary>
    /// Sets the clock back to the level's full time while keeping pTimeTaken unchanged. With a
    /// level time of 120, mGameTime 30 and mMaxTime 120, lDiff is 90, so mMaxTime becomes 210 and
    /// mGameTime 120. pTimeTaken stays 91 before and after.
    /// </summary>
    public void ResetTime()
    {
        if (_GameTime < 0)
            _GameTime = 0;

        if (!mCurrentLevelGroup)
            return;

        PpLevelInfo lLevelInfo = mCurrentLevelGroup.GetComponent(typeof(PpLevelInfo)) as PpLevelInfo;
        
        if (lLevelInfo == null)
            return;

        float lDiff = lLevelInfo._GameTime - mGameTime;
        mMaxTime += lDiff;
        mGameTime += lDiff;
    }

    /// <summary>
    /// Broadcasts "Restart" to the level objects, then resets the clock from mMaxTime, rearms the
    /// countdown and clears the kill count. ContinuePlayLevel must set mMaxTime first.
    /// </summary>
    public void Restart()
    {
        mCurrentLevelGroup.BroadcastMessage("Restart", null, SendMessageOptions.DontRequireReceiver); //reset all answerOption
       
        Enable();

        //Time
        UiText lTime = (UiText)FindItem("Time");
        lTime.SetText(PpResource.ConvertSecToMinute(mGameTime));

        if (mController == null)
        {
            mAvatar = GameObject.Find(_Avatar);
            mController = (AvAvatarController)mAvatar.GetComponent("AvAvatarController");
        }

        mController.enabled = true;
        mGameActive = true;

        if (!mCurrentLevelGroup)
        {
            mGameTime = 0;
        }

        // Whatever happened above, the clock starts at the level's full time.
        mGameTime = mMaxTime;
        // Rearming to exactly MAX_Countdown makes Update take its first-tick branch again.
        mCountdown = MAX_Countdown;
        mCount = 0;

        UiText lCount = (UiText)FindItem("Count");
        lCount.SetText(mStartCount.ToString());
    }

    public void ResetPlayerPosition()
    {
        if (!mAvatar)
            return;

        GameObject lMarker = GameObject.Find("PfMarker_DefaultStart");
        if (!lMarker){
            return;
        }

        mAvatar.transform.position = lMarker.transform.position;
        mAvatar.transform.rotation = lMarker.transform.rotation;
    }

    private void ResetPlayerPosition(GameObject iGOLevel)
    {
        if (!mAvatar)
            return;

        // Looks for a start marker under the level root by path, and falls back to the shared
        // default marker. If neither exists, the avatar is left where it is.
        GameObject lMarker = GameObject.Find(iGOLevel.name + "/PfMarker_Start");
        if (lMarker == null)
        {
            lMarker = GameObject.Find("PfMarker_DefaultStart");
        }
            
        if (lMarker == null)
        {
            return;
        }

        mAvatar.transform.position = lMarker.transform.position;
        mAvatar.transform.rotation = lMarker.transform.rotation;
    }

    public void UnloadLevel()
    {        
        DestroyAndUnloadAnswerGroup();
    }

    /// <summary>
    /// Destroys the current level root and the "!levels" object, empties the push object cache so
    /// it rescans later, and unloads the loaded level by name. Nothing happens when no level group
    /// is set.
    /// </summary>
    public void DestroyAndUnloadAnswerGroup()
    {
        if (mCurrentLevelGroup != null)
        {
            Destroy(mCurrentLevelGroup);
            mCurrentLevelGroup = null;
            
            //! Destroy Level triggers
            if (GameObject.Find("!levels") != null)
            {
                Destroy(GameObject.Find("!levels"));
            }

            pRollObject = new List<GameObject>();

            Debug.Log("Try to unload additive level :" + mAdditiveLevelName);

            if (mAdditiveLevelName != "")
            {           
                Application.UnloadLevelAssets(mAdditiveLevelName, true);
                Application.UnloadBundles(mAdditiveLevelName);
            }                
        }
    }

    /// <summary>
    /// Valid indices run from 0 to pLevelCount - 1, and _LevelNames needs an entry for each.
    /// Replaying the current level skips unloading and loading, so the existing root is found at
    /// once on the next Update.
    /// </summary>
    public void PlayLevel(int iLevelNumber)
    {
        Debug.Log("level is " + iLevelNumber);

        if (iLevelNumber < 0)
            return;

        if (iLevelNumber + 1 > PpLevelInfo.pLevelCount)
            return;

        if (AvAvatar.pObject != null)
            AvAvatar.pState = AvAvatarState.PAUSED;

        if (iLevelNumber != _CurrentLevel)
        {
            UnloadLevel();

            _CurrentLevel = iLevelNumber;

            mAdditiveLevelName = _LevelNames[_CurrentLevel];
            Debug.Log("mAdditiveLevelName: " + mAdditiveLevelName);

            Application.LoadLevelAdditive(mAdditiveLevelName);
        }

        // Set in both cases so that Update calls AdditiveLevelLoaded, which continues once the
        // root object exists.
        mAdditiveLevelReady = true;
    }

    /// <summary>
    /// Runs every frame while loading. An additive load only completes later, so this waits until a
    /// GameObject named after the level appears.
    /// </summary>
    public void AdditiveLevelLoaded()
    {
        mCurrentLevelGroup = GameObject.Find(mAdditiveLevelName);

        if (mCurrentLevelGroup == null)
        {
            Debug.Log("Pearl Push game additive level still loading: " + mAdditiveLevelName);
            return;
        }

        mAdditiveLevelReady = false;
        ContinuePlayLevel();
    }

    /// <summary>
    /// Level setup after load. The toolbar and idles start, the selector closes, and timers and
    /// counts are reset from the level's PpLevelInfo.
    /// </summary>
    public void ContinuePlayLevel()
    {
        if (pIdleManager != null)
        {
            pIdleManager.StartIdles();
        }

        ShowToolbar( true );

        UiPpSelectLevel.pInstance.SetInteractive(true);

        UiPpSelectLevel.pInstance.enabled = false;

        PpLevelInfo lLevelInfo = mCurrentLevelGroup.GetComponent( typeof( PpLevelInfo )) as PpLevelInfo;
        // mMaxTime must be set before Restart, because Restart copies it into mGameTime.
        mMaxTime = lLevelInfo._GameTime;
        Restart();

        // Clearing the cache makes pRollObject rescan the new level group on its next access.
        mRollObject = new List<GameObject>();

        //Level
        mCurrentLevelGroup.SetActiveRecursively(true);
        ResetPlayerPosition(mCurrentLevelGroup);

        lLevelInfo = (PpLevelInfo)mCurrentLevelGroup.GetComponent(typeof(PpLevelInfo));
        if (lLevelInfo)
        {
            lLevelInfo.ResetPearlPosition();
        }
        
        // The group is activated above before this count, because GetComponentsInChildren without
        // includeInactive skips inactive objects. Every Rigidbody counts as one object Kill must
        // see.
        Component[] lBarrel = mCurrentLevelGroup.GetComponentsInChildren(typeof(Rigidbody));
        mStartCount = lBarrel.Length;

        //Count
        UiText lUiText = (UiText)FindItem("Count");
        lUiText.SetText(mStartCount.ToString());

        //Time
        lUiText = (UiText)FindItem("Time");
        string time = PpResource.ConvertSecToMinute(mGameTime);
        lUiText.SetText(time);

        //Gold Time Text
        UiItem item = FindItem("GoldTime");
        lLevelInfo = (PpLevelInfo)mCurrentLevelGroup.GetComponent(typeof(PpLevelInfo));
        item.SetText(PpResource.ConvertSecToMinute(lLevelInfo._GoldTime));

        PpPlayerInfo.pInstance.pScore.pIsTimeBonusUsed = false;

        // Until a tutorial has finished, every level start plays the Wii navigation tutorial
        // first, with the radar and the help and back buttons off. This object is passed to it as
        // the target.
        if (!mIsTutorialPlayed) {
            _TutorialWii.active = true;
            UiTutorialDB lWiiTut = _TutorialWii.GetComponent("UiTutorialDB") as UiTutorialDB;

            if (UiPushToolbar.pInstance.pRadarScript) UiPushToolbar.pInstance.pRadarScript.enabled = false;
            if (null != pUiRadar)
                pUiRadar.SetVisibility(false);   


            if (pIdleManager != null)
            {
                pIdleManager.StopIdles();
            }

            AvAvatar.pState = AvAvatarState.IN_TUTORIAL;

            UiItem hbutton = FindItem("HelpBtn");
            if (hbutton != null)
            {
                hbutton.Disable();
            }

            UiItem bbutton = FindItem("BackBtn");
            if (bbutton != null)
            {
                bbutton.Disable();
            }
           
            SnChannel.StopPool("VO_Pool");

            lWiiTut.PlayTutorial(TutorialType.GeneralNavigation, this.gameObject);
        }
    }

    /// <summary>
    /// Positions one named child of the radar UI. The Radar.OUT_OF_RADAR value hides the child
    /// instead of moving it.
    /// </summary>
    public void SetRadarUIPos(Vector2 iNewPos, string iUiItemName)
    {
        if (pUiRadar == null || string.IsNullOrEmpty(iUiItemName))
            return;

        UiItem lItem = pUiRadar.FindChildItem(iUiItemName);
        if (lItem != null)
        {
            if (iNewPos == Radar.OUT_OF_RADAR)
            {
                lItem.SetVisibility(false);
                return;
            }
            else if (pUiRadar == null || string.IsNullOrEmpty(iUiItemName))
            {
                lItem.SetVisibility(false);
                return;
            }
            lItem.SetVisibility(true);
            lItem.SetPosition(iNewPos.x, iNewPos.y);
        }
    }

    /// <summary>
    /// After the navigation tutorial, this re-enables and resets the radar, clears its markers,
    /// shows it, and starts the text tutorials.
    /// </summary>
    private void OnWiiTutorialDone() {

        AvAvatar.pState = AvAvatarState.IDLE;
        pIsWiiTutorialDone = true;
        
        if (UiPushToolbar.pInstance.pRadarScript) 
        {
            UiPushToolbar.pInstance.pRadarScript.enabled = true;
            UiPushToolbar.pInstance.pRadarScript.DoReset();
        }

        if (null != pUiRadar)              
        {
            ResetRadarUiItems();
            pUiRadar.SetVisibility(true);            
        }

        PlayTutorials();
    }

    /// <summary>
    /// Hides the four radar marker items. Each child must exist, or FindChildItem's null result
    /// throws.
    /// </summary>
    public void ResetRadarUiItems()
    {
        if (null == pUiRadar)
            return;

        pUiRadar.FindChildItem("Easy").SetVisibility(false);
        pUiRadar.FindChildItem("Medium").SetVisibility(false);
        pUiRadar.FindChildItem("Hard").SetVisibility(false);
        pUiRadar.FindChildItem("Goal").SetVisibility(false);
    }

    /// <summary>
    /// Same as OnWiiTutorialDone, but it leaves the avatar state unchanged.
    /// </summary>
    private void OnWiiTutorialBack()
    {
        pIsWiiTutorialDone = true;
        
        if (UiPushToolbar.pInstance.pRadarScript) 
        {
            UiPushToolbar.pInstance.pRadarScript.enabled = true;
            UiPushToolbar.pInstance.pRadarScript.DoReset();
        }
                
        if (null != pUiRadar)              
        {
            ResetRadarUiItems();
            pUiRadar.SetVisibility(true);            
        }

        PlayTutorials();
    }
    
    /// <summary>
    /// Ends the tutorial gating: it allows the game to start, restarts idles, restores the buttons
    /// and marks the tutorial as played, so later levels skip it.
    /// </summary>
    private void OnTutorialDone( string tutorialID )
    {

        pCanGameStart = true;

        if (pIdleManager != null)
        {
            pIdleManager.StartIdles();
        }

        mIsTutorialPlayed = true;

        UiItem hbutton = FindItem("HelpBtn");
        if (hbutton != null)
        {
            hbutton.Enable();
        }

        UiItem bbutton = FindItem("BackBtn");
        if (bbutton != null)
        {
            bbutton.Enable();
        }
    }
    
    /// <summary>
    /// Blocks the game start again while a text tutorial runs. OnTutorialDone later sets
    /// pCanGameStart back to true.
    /// </summary>
    private void PlayTutorials()
    {
        Debug.Log( "PLAY TUTORIALS CALLED" );
        pCanGameStart = false;

        // The first-time tutorial is tried first. When StartTutorial returns false, the revisit
        // tutorial is started instead.
        if( !TutorialManager.StartTutorial( _TutorialXML, _FirstTimeTutName, true, 2u, this.gameObject ) )
        {
            TutorialManager.StartTutorial( _TutorialXML, _RevisitTutName, false, 2u, this.gameObject );
            Debug.Log( "short" );
        }
		
        AvAvatar.pState = AvAvatarState.IN_TUTORIAL;
    }

    /// <summary>
    /// Deactivates every push object and the avatar so physics and input stop while menus are
    /// shown. ResumeGame reactivates the same list.
    /// </summary>
    public void PauseGame()
    {
        foreach (GameObject lGO in pRollObject)
            lGO.active = false;

        AvAvatar.pObject.active = false;
        mIsGamePaused = true;
        if (pIdleManager != null)
        {
            pIdleManager.StopIdles();
        }
    }

    public void ResumeGame()
    {
        foreach (GameObject lGO in pRollObject)
            lGO.active = true;

        AvAvatar.pObject.active = true;
        mIsGamePaused = false;
    }

    private void PlayHelp()
    {
        SnChannel.Play(_HelpSFX, "VO_Pool", true);
    }

    /// <summary>
    /// The back button pauses and opens the level selector, then falls through to the base
    /// handling. The help button only replays the help voice-over and returns before the base
    /// handler.
    /// </summary>
    public override void ProcessClicked(UiItem item)
    {
        if (item == mBackBtn)
        {
            PauseGame();
            SnChannel.StopPool("VO_Pool");
            UiPpSelectLevel.pInstance.pIsShortHelp = false;
            UiPpSelectLevel.pInstance.enabled = true;
        }
        else if (item == mHelpBtn)
        {
            SnChannel.StopPool("VO_Pool");
            PlayHelp();
            return;
        }
        base.ProcessClicked(item);
    }
}
