/*
 * Runs a multiple-choice flying game from one MonoBehaviour. After the lesson menu it loads a
 * content asset bundle and asks the content manager for one question group per stage. Each stage
 * loads a random answer-group scene additively and binds ten answer items to that group's answers.
 * Loading is a chain of callbacks, and Update polls for the additive scene until its root object
 * appears. Answer items and mines report back through ProcessAnswer, BonusItemCollected,
 * OnMineDestroyed and OnMineExplosion, and sound events drive intros and prompts through
 * OnSnEvent. A short timer ends each stage, whose points roll into the round total and then into
 * rewards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Most fields hold stage state that ContinueSetupStage resets. mScore spans the whole round and is
/// reset in ReadContent, and mLogData spans the round and is reset in LessonMenuDone.
/// </summary>
public class JetpackGame : MonoBehaviour
{
    /// <summary>
    /// Vertical step used by the cheat keys in Update to lift the avatar one level above the start
    /// marker; the third cheat height, 30, is twice this value.
    /// </summary>
    public const float LEVEL_SPACING = 15.0f;
    /// <summary>
    /// Seconds between StartStageOverDelayTimer and StageOver, so the last answer's voice and
    /// effects can be heard before the stage dialog appears.
    /// </summary>
    private const float STAGE_OVER_DELAY = 0.75f;
    /// <summary>
    /// Static, so it applies to every instance; it enables the Alt+1/2/3 height keys handled in
    /// Update.
    /// </summary>
    public static bool mCheatsEnabled = false;

    private bool mDistroyGroup = false;
    public JetPackGameType _GameType;
    public Rigidbody _Projectile;
    public Transform _AvatarStartMarker;
    public string _TestLevelGroupName;
    /// <summary>
    /// One list per gameplay level. SetupStage picks a random name from the list for the current
    /// level and loads that scene additively. Each name must also be the name of the scene's root
    /// object, because AdditiveLevelLoaded finds the group by that name.
    /// </summary>
    public string[] _EasyLevelGroupNames;
    public string[] _MediumLevelGroupNames;
    public string[] _HardLevelGroupNames;
    /// <summary>
    /// Played in sequence: OnWiiTutorialDone starts clip 0, and OnSnEvent starts the next clip
    /// whenever one stops or ends. The last clip records the tutorial as done and starts the stage.
    /// </summary>
    public AudioClip[] _LongIntroVOs;
    public AudioClip _ShortIntroVO;
    /// <summary>
    /// Indexed by stage number. StartStage plays the entry for the current stage, and its end
    /// triggers PlayQuestion.
    /// </summary>
    public AudioClip[] _StageVOs;
    /// <summary>
    /// A random one plays for each correct answer before the ninth answer of a stage.
    /// </summary>
    public AudioClip[] _CorrectAnswerVOs;
    public AudioClip _OneMoreLeftAnswerVO;                  // "One more correct answer!"
    public AudioClip _ShotRightAnswerVO;                    // "That's wrong, try again."
    public AudioClip _RanOverWrongAnswerVO;
    public AudioClip _LostStageVO;                          // "Sorry, try again"
    /// <summary>
    /// When this clip stops or ends, OnSnEvent starts the stage-over delay timer.
    /// </summary>
    public AudioClip _LostStageNoDistractorsLeftVO;
    public AudioClip _StageCompleteVO;
    public AudioClip _RoundCompleteVO;
    /// <summary>
    /// Random help clips. When one stops or ends, OnSnEvent stops the speaker animation and makes
    /// the speaker interactive again.
    /// </summary>
    public AudioClip[] _HelpVOs;
    public AudioClip _FireSFX;
    public AudioClip _CorrectSFX;
    public AudioClip _WrongSFX;
    public AudioClip _LostStageSFX;
    public AudioClip _StageCompleteSFX;
    public AudioClip _RoundCompleteSFX;
    public AudioClip _FanUpSFX;
    public AudioClip _FanDownSFX;
    public AudioClip _BackgroundMusic;
    public AudioClip _StageCompleteDialogRolloverVO;
    public Texture _VOItemTexture;

    // Tutorial
    public GameObject _Tutorial;

    // Publics.
    [NonSerialized] public CoIdleManager           mIdleMgr;             // CoIdles-behavior with variables
    /// <summary>
    /// Ordered fonts shared by question and answer text. FormatQuestionString reads indexes 0, 1,
    /// 3, 4 and 5, so the array needs at least six entries; FormatAnswerItemString tries the fonts
    /// in order.
    /// </summary>
    public Font[] _AnswerItemFonts;
    /// <summary>
    /// Together with the interval below, sets when PlayRandomHelpVO may first fire. StartStage
    /// backdates the last playback time so that, with the defaults, the first help clip is allowed
    /// 25 seconds into a stage and then every 15 seconds.
    /// </summary>
    public int _RandHelpVOStartTime = 25;
    public int _RandHelpVOTimeInterval = 15;
    /// <summary>
    /// Per-stage points used by StageOver and GetCurrentScore: correct answers, bonus items and
    /// destroyed mines are each multiplied by their own value here.
    /// </summary>
    public int _PointsPerCorrectAnswer = 25;
    public int _PointsForFinishBeforeTargetTime = 10;
    public int _PointsPerBonusItem = 10;
    public int _PointsPerMineDestroyed = 5;

    // Privates.
    private UiJetpackGame mUI;
    private UiMtnJetpackLesson mLessonMenuUI;
    private UiJetpackGameStage mGameStageDialogUI;
    private UiJetpackGameRound mGameRoundDialogUI;
    private CaAvatarCam mAvatarCam;

    /// <summary>
    /// The ten answer objects of the current stage. ContinueSetupStage fills it, FireProjectile
    /// uses it for targeting, and DestroyAnswerTextures uses it for cleanup. It is null after
    /// textures are destroyed, until the next SetupStage.
    /// </summary>
    private List<GameObject> mAnswerItemList;              // PfJetPackAnswerItem

    // Content management
    private TextureText mTextureText;
    private CmInterface mCM;
    private CmMCManyToMany mCMarkContent;
    /// <summary>
    /// Used as the stage index within the round. It selects the content group, the stage VO and the
    /// stage indicator frame, and NextStage advances it.
    /// </summary>
    private int mCurrentQuestionNum;
    /// <summary>
    /// Number of stages in a round; NextStage ends the round when the stage index reaches it.
    /// </summary>
    private int mMinNumQuestionsPerRound;                  // Min questions to contain in one round

    /// <summary>
    /// Reset to 3 at each stage start. Wrong answers and mine hits remove lives, and reaching zero
    /// loses the stage.
    /// </summary>
    private int mNumLivesLeft = 3;
    private RsBundle mAssetBundle;

    private UiItem mAnswersUiItem;                         // Shows 10 circles indicating answer status
    private UiAnim2D mStageIndicatorUiItem;                // Shows 3 dots indicating current stage
    private UiAnim2D mStageIndicatorMaskUiItem;            // Shows 3 mask levels
    private UiItem mLivesUiItem;                           // 3 life indicators
    /// <summary>
    /// Answers given this stage, correct or wrong. It is also the index of the next box in the
    /// answer bar, and reaching ten ends the stage.
    /// </summary>
    private int mAnsweredCount = 0;

    // Display Area
    private UiAnim2D mSpeakerButton;
    private UiText mDisplayAreaText;
    private UiItem mDisplayAreaImage;
    private UiText mPointCounterText;                      // Score shown during gameplay
    private UiText mGoldScoreText;

    // Prompt voices
    private AudioClip[] mQuestionPromptVOs;
    /// <summary>
    /// Picked per stage in StartStage and may be null. When it is null, the second wrong answer
    /// replays the question instead.
    /// </summary>
    private AudioClip mNegativePromptVO;

    // Answer Groups
    private GameObject mCurrentAnswerGroup;
    /// <summary>
    /// Index of the last answer group used, so SetupStage avoids loading the same group twice in a
    /// row; OnActivate resets it to -1.
    /// </summary>
    private int mPreviousAnswerGroupIndex = -1;

    // Load additive level if true (Can't load from Awake() or OnActivate()
    bool mAdditiveLevelReady = false;
    string mAdditiveLevelName;                             // NOTE: We keep this var, after clear, so we can unload it when we are removed from the level

    // Game play
    public bool mFireProjectile = true;

    /// <summary>
    /// Gates firing, the stage-over timer and the score counter in Update. It is true from
    /// StartStage until StageOver, LostGame or EndGame.
    /// </summary>
    private bool mbNormalGamePlayActive = false;            // When true the normal questions (and answers) are being played
    private bool mbLongIntro = true;
    /// <summary>
    /// While true, Update lets Space or the Down button skip the intro voice that is playing.
    /// </summary>
    public bool mbIsIntroPlaying = true;

    private SnIChannel mAmbientSoundChannel;
    private SnIChannel mPfJetpackSoundChannel;
    /// <summary>
    /// Set by StartStageOverDelayTimer. Update calls StageOver once Time.time passes
    /// mStageOverTime, and StageOver clears the flag.
    /// </summary>
    private bool mStageOverDelayTimerActive = false;
    private float mStageOverTime = 0.0f;
    /// <summary>
    /// Set by LostGame. It stops counting further correct answers, makes the dialogs read
    /// Incomplete, ends the round in NextStage and withholds rewards.
    /// </summary>
    private bool mbLostStage = false;
    public bool mPlayingQuestion = false;  // Tutorial mode

    // Scoring
    int mScore;
    int mCorrectAnswerCount;
    int mBonusItemsCollected;
    int mTotalMinesDestroyed;
    /// <summary>
    /// Default target in seconds, replaced by the answer group's JetpackAnswerGroupTargetTime
    /// component when it has one, and logged next to the actual stage time.
    /// </summary>
    int mTargetTime = 35;
    /// <summary>
    /// Comma-separated round log. LessonMenuDone writes the lesson fields, StageOver adds one
    /// [target,actual] pair per stage, and GameOver appends the final score.
    /// </summary>
    private string mLogData = "";


    // Random help voice over
    private float mGameStartTime;
    private float mLastRandomHelpVOPlaybackTime = 0.0f;
    private string mBundleURL = "";
    bool mbTutorialPlayed = false;

    /// <summary>
    /// Static and recreated in OnActivate; used to pick proximity voices, negative feedback clips
    /// and help clips.
    /// </summary>
    static System.Random mRand;

    void Awake()
    {
        // Stores this object's prefab name in CoCommonLevel._ActivateObjectOnLoad; OnActivate and
        // EndActivity set it back to null.
        CoCommonLevel._ActivateObjectOnLoad = "PfJetpackGame";
    }


    // ========================================================================================================================
    void OnActivate()
    {
        // Ambient sound and the jetpack channel start muted; ReadContent raises the ambient volume
        // to 0.5 once content is ready.
        mAmbientSoundChannel = SnChannel.FindChannel("Ambient_Pool", "AmbientSound_MtnJetPack");
        mAmbientSoundChannel.pAudioSource.volume = 0.0f;

        // Intro / Lesson Menu
        mLessonMenuUI = (UiMtnJetpackLesson)GameObject.Find("PfUiMtnJetpackLesson").GetComponent("UiMtnJetpackLesson");
        // Each dialog found here gets a back-reference to this game; the stage and round dialogs
        // live on the same PfUiJetpackGame object as the main UI.
        mLessonMenuUI.mJetpackGame = this;
        mLessonMenuUI.enabled = true;

        // UI
        mUI = (UiJetpackGame)GameObject.Find("PfUiJetpackGame").GetComponent("UiJetpackGame");
        mUI.mJetpackGame = this;
        // The game UI stays non-interactive until StartStage, and EndGame sets it back to
        // non-interactive.
        mUI.SetInteractive(false);

        // Stage Done Dialog
        mGameStageDialogUI = (UiJetpackGameStage)GameObject.Find("PfUiJetpackGame").GetComponent("UiJetpackGameStage");
        mGameStageDialogUI.mJetpackGame = this;

        // Game Round Done Dialog
        mGameRoundDialogUI = (UiJetpackGameRound)GameObject.Find("PfUiJetpackGame").GetComponent("UiJetpackGameRound");
        mGameRoundDialogUI.mJetpackGame = this;

        // We will have the 10 circles indicating answered/unanswered as boxes along the top UI edge.
        // state 0 is the base state (box empty/white), state 1 is green (correct) and state 2 is red (wrong).
        mAnswersUiItem = mUI.FindItem("Answers");
        // The stage indicator shows the current stage. The mask item is first played with the
        // gameplay level in SetupStage and then with the stage index in ContinueSetupStage.
        mStageIndicatorUiItem = (UiAnim2D)mUI.FindItem("Stage");
        mStageIndicatorMaskUiItem = (UiAnim2D)mUI.FindItem("StageLevels");
        mLivesUiItem = mUI.FindItem("Life");

        // Speaker button use to replay VO
        mSpeakerButton = (UiAnim2D)mUI.FindItem("Speaker");
        mDisplayAreaText = (UiText)mUI.FindItem("TxtQuestion");
        mDisplayAreaImage = mUI.FindItem("DisplayImage");
        mPointCounterText = (UiText)mUI.FindItem("TxtPointCounter");
        mGoldScoreText = (UiText)mUI.FindItem("GoldScore");

        // A new generator each activation, shared through the static field by every random pick
        // that uses mRand.
        mRand = new System.Random();

        // Component access
        mIdleMgr = (CoIdleManager)gameObject.GetComponent("CoIdleManager");
        mAvatarCam = (CaAvatarCam)GameObject.Find("PfAvatarCamera").GetComponent("CaAvatarCam");
        mTextureText = (TextureText)GameObject.Find("PfTextureText").GetComponent("TextureText");

        // The MountainJetPack level gets a lower camera with a higher focus point (offset y 2.0,
        // focus 1.0) than other levels (2.5 and 0.5); the z offset is -4 in both.
        if (RsResourceManager.pCurrentLevel == "MountainJetPack")
        {
            mAvatarCam._Offset.y = 2.0f;
            mAvatarCam._Offset.z = -4.0f;
            mAvatarCam._FocusHeight = 1.0f;
        }
        else
        {
            mAvatarCam._Offset.y = 2.5f;
            mAvatarCam._Offset.z = -4.0f;
            mAvatarCam._FocusHeight = 0.5f;
        }

        AvAvatar.SetUIActive(false);            // Turn off the blue ball selection cursor
        AvAvatar.pState = AvAvatarState.PAUSED;
        AvAvatar.pSubState = AvAvatarSubState.NORMAL;
        // The substate, set to NORMAL just above, is chosen again by game type: MANTARAY plays
        // underwater.
        if (_GameType == JetPackGameType.MANTARAY)
        {
            AvAvatar.pSubState = AvAvatarSubState.UNDERWATER;
        }
        else
        {
            AvAvatar.pSubState = AvAvatarSubState.NORMAL;
        }

        // The avatar starts paused at the marker; StartStage later sets it to IDLE and enables
        // input.
        AvAvatar.SetPosition(_AvatarStartMarker);

        // Setup pre-existing (all answers) sound to pause during gameplay
        mPfJetpackSoundChannel = SnChannel.FindChannel("Jetpack_Pool", "PfJetPack");
        // The jetpack sound channel is muted for the whole game; nothing shown here raises it
        // again.
        mPfJetpackSoundChannel.pAudioSource.volume = 0.0f;

        // Because this is reset only here, the tutorial plays once per activation, on the first
        // stage of the first round; later rounds go straight to the intro voice.
        mbTutorialPlayed = false;
        mPreviousAnswerGroupIndex = -1;
        // Cleared once activation is done, so the loader does not activate this object again.
        CoCommonLevel._ActivateObjectOnLoad = null;
    }


    // ========================================================================================================================
    // Lesson menu is over. Start the game.
    // ========================================================================================================================
    public void LessonMenuDone()
    {
        // Starts a fresh log line for the round; stage results and the final score are appended
        // later.
        mLogData = "";
        mLogData += CmLessonData.pSubject + ",";
        mLogData += CmLessonData.pPacket + ",";
        mLogData += CmLessonData.pContentLevel + ",";
        mLogData += CmLessonData.pGamePlayLevel + ",";
        mLogData += CmLessonData.pLessonDisplayName + ",";
        mLogData += CmLessonData.pLessonID + ",";      


        // Round setup continues asynchronously from here through the bundle and content callbacks.
        SetupGame();
    }

    private void SetupGame()
    {
        AvAvatar.SetPosition(_AvatarStartMarker);

        // Each round starts at stage 0.
        mCurrentQuestionNum = 0;

        if (CmLessonData.pSetByLessonMenu)
        {
            // Notify the reward system that lesson menu has set the information
        }

      
        // The bundle path is kept in mBundleURL so GameOver and EndGame can unload it;
        // AssetBundleReady is the load callback.
        string assetBundleURL = "RS_CONTENT/Assets/" + CmLessonData.pAssetBundleName;
		mBundleURL = assetBundleURL;
        RsResourceManager.Load(assetBundleURL, new RsResourceEventHandler(AssetBundleReady));
    }

    public void AssetBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inFile)
    {
        // Only the COMPLETE event continues setup; other events return without any action.
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            mAssetBundle = (RsBundle)inFile;

            // The loaded bundle supplies every texture and voice clip loaded later in
            // ContinueSetupStage and StartStage.
            InitializeContent();
        }
    }

    private void InitializeContent()
    {
        mCM = null;

        mCM = new CmInterface();
        // InitCM reports back through the method named InitialContentReady on this game object, so
        // that method name and this string must match.
        mCM.InitCM(gameObject, "InitialContentReady");
    }

    private void InitialContentReady()
    {
        // The minimum questions per round becomes the number of stages. BeginRound runs before the
        // content file loads, and the loader's callback is LoadContentFileReady.
        mMinNumQuestionsPerRound = mCM.GetMinQuestionsPerRound();
        Debug.Log("mMinNumQuestionsPerRound: " + mMinNumQuestionsPerRound);
        mCM.BeginRound();

        LoadContent();
    }

    private void LoadContent()
    {
        // Same callback-by-name pattern: LoadContentFileReady must keep this exact name.
        mCM.LoadContentFile("LoadContentFileReady");
    }

    private void LoadContentFileReady()
    {
        ReadContent();
    }

    private void ReadContent()
    {
        // Only 128x128 images and the Host voice are requested, which is why later code looks up
        // the "128x128" and "Host" keys.
        string[] typesAndSet = { "128x128" };
        string[] elementNames = { "Host" };

        Dictionary<string, object> initParams = new Dictionary<string, object>();
        initParams.Add("UseDisplay", true); 
		initParams.Add("AllowDups", true);			// Allow question from same group in same round; few groups and low counts make skewed rounds

        // Correct plus distractor counts total ten at every level, matching the ten answer items
        // bound in ContinueSetupStage; a gameplay level outside 0-2 adds neither count.
        if (CmLessonData.pGamePlayLevel == 0)
        {
            initParams.Add("NumCorrect", 8);
            initParams.Add("NumDistract", 2);
        }
        else if (CmLessonData.pGamePlayLevel == 1)
        {
            initParams.Add("NumCorrect", 6);
            initParams.Add("NumDistract", 4);
        }
        else if (CmLessonData.pGamePlayLevel == 2)
        {
            initParams.Add("NumCorrect", 5);
            initParams.Add("NumDistract", 5);
        }

        // Requests one question group per stage. Each group's answer list is later read by index
        // 0-9.
        mCMarkContent = mCM.GetContent<CmMCManyToMany>(mMinNumQuestionsPerRound, true, "MCContentMany", elementNames, typesAndSet, initParams);

        mAmbientSoundChannel.pAudioSource.volume = 0.5f;
        // Background music loops on the music pool until EndGame stops the MusicChannel.
        SnIChannel backgroundMusic = SnChannel.Play(_BackgroundMusic, "Music_Pool", true);
        backgroundMusic.pAudioSource.loop = true;

        // The round score is reset here, so a replay after EndGame starts from zero.
        mScore = 0;

        SetupStage();
    }


    // ========================================================================================================================
    // Destroy all the ui item textures since they are part of the default scene and aren't destroyed by additive level load
    // (This is a big problem and uses lots of memory)
    // ========================================================================================================================
    private void DestroyAnswerTextures()
    {
        // Guard against being called more than once
        if (mAnswerItemList == null)
        {
            return;
        }

        // Force all the answer items to reset their textures
        foreach (GameObject gameObj in mAnswerItemList)
        {
            // Missing or inactive items are skipped. ResetTexture is sent as a message, so each
            // item must handle it by that name.
            if ((gameObj != null) && (gameObj.active))
            {
                gameObj.SendMessage("ResetTexture");
            }
        }

        // Nulling the list makes a second call return at the guard above; SetupStage creates a new
        // list for the next stage.
        mAnswerItemList.Clear();
        mAnswerItemList = null;

        if (mDisplayAreaImage != null)
        {


            // The display image texture is released too; StartStage sets it again when the next
            // question has an image.
            Texture displayArealTexture = mDisplayAreaImage.GetTexture();

            if (displayArealTexture != null)
            {
                mDisplayAreaImage.SetTexture(null);
            }
        }
    }


    // ========================================================================================================================
    // Loads the answer group additively; ContinueSetupStage runs once it is loaded
    // ========================================================================================================================
    private void SetupStage()
    {
        // Each stage restarts from the start marker, with the avatar in its looping idle
        // animation.
        AvAvatar.SetPosition(_AvatarStartMarker);

        AvAvatarController avatarController = (AvAvatarController)AvAvatar.pObject.GetComponent("AvAvatarController");
        AvAvatar.PlayAnim(avatarController.pCurrentStateData._StateAnims._Idle, WrapMode.Loop);

        // reset disctractors
        if (mAnswerItemList != null)
        {
            // Clearing keeps the list instance; ContinueSetupStage refills it.
            mAnswerItemList.Clear();
        }
        else
        {
            mAnswerItemList = new List<GameObject>();
        }

        // Defaults to the easy list, so a gameplay level outside 0-2 still plays easy groups.
        string[] prefabNames = _EasyLevelGroupNames;

        if (CmLessonData.pGamePlayLevel == 0)
        {
            prefabNames = _EasyLevelGroupNames;
            mStageIndicatorMaskUiItem.Play(0);
        }
        else if (CmLessonData.pGamePlayLevel == 1)
        {
            prefabNames = _MediumLevelGroupNames;
            mStageIndicatorMaskUiItem.Play(1); 
        }
        else if (CmLessonData.pGamePlayLevel == 2)
        {
            prefabNames = _HardLevelGroupNames;
            mStageIndicatorMaskUiItem.Play(2);
        }

        // The previous group is removed before the next one loads, so only one answer group scene
        // is present at a time.
        DestroyAndUnloadAnswerGroup();

        // Load answer group additively - (we need to know if exists/destroy etc., so we track it!)
        int index = UnityEngine.Random.Range(0, prefabNames.Length);

        // Avoids repeating the last group by stepping to the next index and wrapping around. With
        // four names, a previous index of 3 and a roll of 3, the index becomes 4 and wraps to 0.
        // With only one name, the repeat is allowed.
        if (index == mPreviousAnswerGroupIndex && prefabNames.Length > 1)
        {
            index++;

            if (index == prefabNames.Length)
            {
                index = 0;
            }
        }

        mPreviousAnswerGroupIndex = index;

        // Allow for a named level answer group to be set in the inspector for testing
        if (_TestLevelGroupName == null || _TestLevelGroupName == "")
        {
            // A non-empty _TestLevelGroupName overrides the random pick; the random index is still
            // recorded above.
            mAdditiveLevelName = prefabNames[index];
        }
        else
        {
            mAdditiveLevelName = _TestLevelGroupName;
        }

        Debug.Log("mAdditiveLevelName: " + mAdditiveLevelName);
        // The load finishes later. Setting the flag below makes Update poll AdditiveLevelLoaded,
        // which completes the stage setup.
        Application.LoadLevelAdditive(mAdditiveLevelName);
        mAdditiveLevelReady = true;
    }


    // ========================================================================================================================
    // This starts the additive loaded answer groups
    // ========================================================================================================================
    public void AdditiveLevelLoaded()
    {
        // Additive level needs to be loaded before we can continue... so we poll for it
        mCurrentAnswerGroup = GameObject.Find(mAdditiveLevelName);

        // Not found yet means the scene has not finished loading. The flag stays set and Update
        // retries on the next frame.
        if (mCurrentAnswerGroup == null)
        {
            Debug.Log("Jetpack game additive level still loading: " + mAdditiveLevelName);
            return;
        }

        // Activated recursively so that ContinueSetupStage can find every answer item inside it by
        // name.
        mCurrentAnswerGroup.SetActiveRecursively(true);

        // Cleared before continuing so that polling stops.
        mAdditiveLevelReady = false;

        ContinueSetupStage();
    }


    // ========================================================================================================================
    // Second part of Stage Setup: Begin after additive level is loaded
    // ========================================================================================================================
    private void ContinueSetupStage()
    {
        // A group-specific target time applies only if the component is present; otherwise the
        // previous value stays.
        JetpackAnswerGroupTargetTime jetpackAnswerGroupTargetTime = (JetpackAnswerGroupTargetTime)mCurrentAnswerGroup.GetComponent("JetpackAnswerGroupTargetTime");

        if (jetpackAnswerGroupTargetTime != null)
        {
            mTargetTime = jetpackAnswerGroupTargetTime._TargetTime;
        }

        // Per-stage counters are reset here; mScore keeps the round total.
        mAnsweredCount = 0;
        mCorrectAnswerCount = 0;
        mBonusItemsCollected = 0;

        mTotalMinesDestroyed = 0;

        mStageIndicatorUiItem.Play(mCurrentQuestionNum);
        mStageIndicatorMaskUiItem.Play(mCurrentQuestionNum);

        // Put up the lives
        mNumLivesLeft = 3;
        // Lives and their three indicators are restored, and firing is enabled again.
        mbLostStage = false;
        mFireProjectile = true;

        for (int i = 0; i < 3; i++)
        {
            mLivesUiItem.FindChildItemAt(i).SetVisibility(true);
        }

        // Normal play stays off until StartStage, so there is no firing or stage-over timer during
        // intros.
        mbNormalGamePlayActive = false;

        // Binds the ten answer objects, named with two-digit suffixes 01 to 10 (i = 0 gives "01"),
        // to answers 0-9 of the current group. The scene must contain all ten.
        for (int i = 0; i < 10; i++)
        {
            GameObject answerItem;

            if (_GameType == JetPackGameType.JETPACK)
            {
                answerItem = GameObject.Find("PfMtnJetAnswer" + (i + 1).ToString("D2"));
            }
            else
            {
                answerItem = GameObject.Find("PfMantaRayAnswer" + (i + 1).ToString("D2"));
            }


            Debug.Log("answerItem: " + answerItem);
            Debug.Log("answerItem.name: " + answerItem.name);

            JetPackAnswerItem jetPackAnswerItem = (JetPackAnswerItem)answerItem.GetComponent("JetPackAnswerItem");
            jetPackAnswerItem.mJetpackGame = this;
            // Correctness and the result key come from the content; ProcessAnswer receives the key
            // back to report success or failure.
            jetPackAnswerItem.mbIsCorrectAnswer = mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pbCorrect;
            jetPackAnswerItem.mCmRK = mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pRK;

            // Hack: The UI answer appears blank when displayed because the scene UI is active during load and once loaded it isn't updated.  
            // The hack is to go through and update the texture at the start of the round
            gameObject.SetActiveRecursively(true);
            
            // Points the texture-text renderer at this answer item for any text written below. On
            // a screen wider than 1.5:1, such as 16:9 at about 1.78, an offset of (10, -5) is
            // applied.
            mTextureText.SetTarget(answerItem, 2, 128, 128, TextureFormat.ARGB32);
            if (((float)Screen.width / (float)Screen.height) > 1.5f)
            {
                mTextureText.SetOffset(10.0f, -5.0f);
            }

            // Records whether an image or text was applied, so that a voice-only answer gets
            // _VOItemTexture later.
            bool foundArt = false;
            jetPackAnswerItem.pIsRenderTexture = false;
            if( mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pImage != null )
            {
                if( mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pImage.ContainsKey("128x128") )
                {
                    string tmp = mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pImage["128x128"];
                    // The bundle key comes from the content. A missing asset only logs errors and
                    // still assigns a null texture.
                    Texture tex = (Texture)mAssetBundle.Load(tmp);

                    if( tex == null )
                    {
                        Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
                        Debug.LogError("!*!*!*!*!*!Answer texture " + tmp + " not in bundle " + CmLessonData.pAssetBundleName + "!*!*!*!*!*!");
                        Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
                    }
                    Material supportMaterial = null;
                    if ( _GameType == JetPackGameType.JETPACK )
                    {
                        // Material slot 2 of the answer mesh child holds the answer picture; the
                        // child's name depends on the game type.
                        supportMaterial = answerItem.transform.Find("MtnJetAnswer").renderer.materials[ 2 ];
                    }
                    else
                    {
                        supportMaterial = answerItem.transform.Find("MantaRayAnswer").renderer.materials[ 2 ];
                    }

                    supportMaterial.mainTexture = tex;
                    foundArt = true;
                }
                else
                {
                    // When the image dictionary lacks the 128x128 size, placeholder text with the
                    // answer ID is rendered instead.
                    string tmp = "Empty Image\nID: " + mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pID;
                    mTextureText.WriteText(tmp);
                    jetPackAnswerItem.pIsRenderTexture = true;
                }
            }
              
            if (mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pText != null)
            {
                if (mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pText.Count > 0)
                {
                    // Multiple text lines are joined with single spaces before wrapping and font
                    // fitting.
                    string tmp = mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pText[0];

                    for( int x = 1; x < mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pText.Count; x ++ )
                    {
                        tmp += " " + mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pText[x];
                    }
                    
                    string formattedAnswerString = FormatAnswerItemString(tmp);
                    // Writes the text onto this item's render texture; the item is flagged so it
                    // knows it uses a render texture rather than a bundle image.
                    mTextureText.WriteText(formattedAnswerString);
                    jetPackAnswerItem.pIsRenderTexture = true;
                    foundArt = true;
                }
                else
                {
                    string tmp = "Empty Text\nID: " + mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pID;
                    mTextureText.WriteText(tmp);
                    jetPackAnswerItem.pIsRenderTexture = true;
                }
            }
            
            if( mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pVo != null )
            {
                if( mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pVo.ContainsKey("Host") )
                {
                    List<string> tmp = mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pVo["Host"];

                    // One of the Host clips is chosen at random as the voice heard near this
                    // answer.
                    int rand = mRand.Next(0, tmp.Count);
                                        
                    jetPackAnswerItem.mProximityVO = (AudioClip)mAssetBundle.Load(tmp[rand]);

                    if (jetPackAnswerItem.mProximityVO == null)
                    {
                        Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
                        Debug.LogError("!*!*!*!*!*!Proximity VO " + tmp[rand] + " not in bundle " + CmLessonData.pAssetBundleName + "!*!*!");
                        Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
                    }

                    // Voice-only answers get the generic VO texture, so the item does not appear
                    // blank.
                    if (!foundArt)
                    {
                        string answerMeshName = (_GameType == JetPackGameType.JETPACK) ? "MtnJetAnswer" : "MantaRayAnswer";
                        Material supportMaterial = answerItem.transform.Find(answerMeshName).renderer.materials[2];
                        supportMaterial.mainTexture = _VOItemTexture;
                    }
                }
                else
                {
                    string tmp = "Empty VO\nID: " + mCMarkContent.pGroupList[mCurrentQuestionNum].pAnswerList[i].pID;
                    mTextureText.WriteText(tmp);
                    jetPackAnswerItem.pIsRenderTexture = true;
                }
            }

            
            // Stored in slot order 0-9, matching the answer bar boxes only by count, not by
            // position.
            mAnswerItemList.Add(answerItem);
        }


        //Reset Question and Img Placeholders
        mDisplayAreaText.SetText("");
        // The question area stays hidden until StartStage fills it.
        mDisplayAreaText.SetVisibility(false);
        mDisplayAreaImage.SetVisibility(false);

        // Set the points counter
        mPointCounterText.SetText(GetCurrentScore().ToString());

        // Set up the gold score
        GameObject rewardSystem = GameObject.Find("PfRewardSystem");

        // The gold threshold for the current difficulty is shown as the score to reach; without
        // the reward system the text is left unchanged.
        if (rewardSystem != null)
        {
            RewardSystem component = (RewardSystem)rewardSystem.GetComponent("RewardSystem");

            if (component != null)
            {
                RewardLevelInfo rewardLevelInfo = component.GetRewardLevelInfo();
                int difficulty = component.pCurrentDifficulty;

                mGoldScoreText.SetText(rewardLevelInfo._GoldDollars[difficulty].ToString());
            }
        }

        // turn off intro menu (dialog) for mountain jetpack
        mLessonMenuUI.HideLoadMenu();
        mLessonMenuUI.enabled = false;
        mGameStageDialogUI.enabled = false;
        // Only the in-game UI is enabled; the lesson menu and stage dialog are switched off.
        mUI.enabled = true;


        // Stage 0 plays the tutorial on first activation and otherwise goes to the intro voice;
        // later stages skip both and start at once.
        if (mCurrentQuestionNum == 0)
        {
            if (!mbTutorialPlayed)
            {
                mbTutorialPlayed = true;
                
                _Tutorial.active = true;
                UiTutorialDB tut = _Tutorial.GetComponent("UiTutorialDB") as UiTutorialDB;
                tut.PlayTutorial(TutorialType.GeneralNavigation, gameObject);
            }
            else
            {
                OnWiiTutorialDone();
            }
        }
        else
        {
            StartStage();
        }

        // At every stage start the gold score background is shown and the drill variant is hidden.
        UiItem goldScoreUiItem = mUI.FindItem("GoldScoreBkg");
        UiItem goldScoreDrillUiItem = mUI.FindItem("GoldScoreDrillBkg");
        goldScoreUiItem.SetVisibility(true);
        mGoldScoreText.SetVisibility(true);
        goldScoreDrillUiItem.SetVisibility(false);
    }


    /// <summary>
    /// Chooses the long three-part intro when ProductData has no completed tutorial for this game,
    /// and the short intro otherwise; OnSnEvent starts the stage when the chosen intro stops or
    /// ends. The speaker and help buttons stay disabled in the meantime, and mbIsIntroPlaying lets
    /// Update skip the intro.
    /// </summary>
    private void OnWiiTutorialDone()
    {
        if (_GameType == JetPackGameType.JETPACK)
        {
            mbLongIntro = !ProductData.TutorialComplete("MountainJetPack");
        }
        else
        {
            mbLongIntro = !ProductData.TutorialComplete("MantaRay");
        }

        if (mbLongIntro)
        {
            // Play first in a series of three intro voice overs
            SnChannel.Play(_LongIntroVOs[0], "VO_Pool", 0, true, gameObject);
        }
        else
        {
            SnChannel.Play(_ShortIntroVO, "VO_Pool", 0, true, gameObject);
        }

        // Set up the speaker and help button initial states
        mbIsIntroPlaying = true;
        mSpeakerButton.Play("Stop");
        mSpeakerButton.Update();

        // Set the help button to non interactive
        mSpeakerButton.SetInteractive(false);
        UiButton helpButton = (UiButton)mUI.FindItem("HelpBtn");
        helpButton.SetInteractive(false);
    }


    /// <summary>
    /// Swaps the division sign for '@' and the multiplication sign for 'x' before rendering; each
    /// swap is one character, so the string length does not change.
    /// </summary>
    private string ReplaceMathSymbles(string inStr)
    {
        string tmp = inStr.Replace('÷', '@');
        return tmp.Replace('×', 'x');
    }


    /// <summary>
    /// Picks the display font by the length of the original string: up to 6 characters uses font 0,
    /// 7-8 font 1, 9-23 font 3, 24-26 font 4, and longer strings font 5. For example, a
    /// 15-character question uses font 3.
    /// </summary>
    private string FormatQuestionString(string inStr)
    {
        string tmp = ReplaceMathSymbles(inStr);
        Debug.Log("inStr.Length: " + inStr.Length + " text = " + inStr);

        // Need to do a dynamic changing of the font based on the length of the string
        // Because the 4 letter and 3 letter are identical, remove the 3 letter (so the have four levels now)
        if (inStr.Length <= 6)
        {
            mDisplayAreaText.GetSkin().font = _AnswerItemFonts[0];
        }
        else if (inStr.Length <= 8)
        {
            mDisplayAreaText.GetSkin().font = _AnswerItemFonts[1];
        }
        else if (inStr.Length <= 23)
        {
            mDisplayAreaText.GetSkin().font = _AnswerItemFonts[3];
        }
        else if (inStr.Length <= 26)
        {
            mDisplayAreaText.GetSkin().font = _AnswerItemFonts[4];
        }
        else
        {
            mDisplayAreaText.GetSkin().font = _AnswerItemFonts[5];
        }

        return tmp;
    }


    /// <summary>
    /// Wraps long answers, then tries each font in order until the rendered text is under 100 in
    /// both width and height. A 25-character answer wraps at 12, a 15-character one wraps at 8, and
    /// 12 characters or fewer stay on one line. If no font fits, the last font tried stays set and
    /// an error is logged.
    /// </summary>
    private string FormatAnswerItemString(string inStr)
    {
        int textureWidth = 100;
        string tmp = ReplaceMathSymbles(inStr);

        if (inStr.Length > 20)
        {
            tmp = UtStringUtil.Wordwrap(tmp, 12);
        }
        else if (inStr.Length > 12)
        {
            tmp = UtStringUtil.Wordwrap(tmp, 8);
        }

        // Set the font (or multiple text strings to fit the string into the font)
        bool fit = false;
        for (int i = 0; i < _AnswerItemFonts.Length; i++)
        {
            mTextureText.SetFont(_AnswerItemFonts[i]);
            Rect screenRect = mTextureText.GetScreenRect(tmp);

            if (screenRect.width < textureWidth && screenRect.height < textureWidth)
            {
                fit = true;
                break;
            }
        }

        if (!fit)
        {
            Debug.LogError("Font not found for text " + tmp);
        }

        return tmp;
    }


    /// <summary>
    /// Does nothing before StartStage loads the prompts or after StageOver clears them. It stops
    /// the VO channel, animates the speaker, and disables the speaker and help buttons until
    /// OnSnEvent sees the prompt end or stop.
    /// </summary>
    public void PlayQuestion()
    {
        if (mQuestionPromptVOs != null)
        {
            SnIChannel questionPromptVOChannel = SnChannel.FindChannel("VO_Pool","VOChannel");
            questionPromptVOChannel.Stop();
            mPlayingQuestion = true;
            // The speaker animates while the prompt queue plays.
            mSpeakerButton.Play(0, -1, 2.0f);
            mSpeakerButton.SetInteractive(false);
            SnChannel.Play(mQuestionPromptVOs, "VO_Pool", 0, true, gameObject);

            // Disable the helpbutton while the question is playing
            UiButton helpButton = (UiButton)mUI.FindItem("HelpBtn");
            helpButton.SetInteractive(false);
        }
    }


    // ========================================================================================================================
    // Check to see if the given audio clip is in the array
    // ========================================================================================================================
    private bool IsAudioClipInArray(AudioClip inClip, AudioClip[] inArray)
    {
        // A null array counts as not containing the clip, which covers prompts already cleared by
        // StageOver.
        if (inArray == null)
        {
            return false;
        }

        for (int i = 0; i < inArray.Length; i++)
        {
            if (inArray[i] == inClip)
            {
                return true;
            }
        }

        return false;
    }


    // ========================================================================================================================
    // Sound event handler
    // ========================================================================================================================
    private void OnSnEvent(SnEvent sndEvent)
    {
        // Question
        bool bSpeakerButtonOnPlayFinished = (mQuestionPromptVOs != null &&
                                                sndEvent.mClip == mQuestionPromptVOs[mQuestionPromptVOs.Length - 1] &&
                                                sndEvent.mType == SnEventType.END_QUEUE);

        // The question counts as finished when the last prompt clip reaches END_QUEUE or when any
        // prompt clip receives STOP; either case re-enables the speaker and help buttons.
        bool bSpeakerButtonOnStopped = (sndEvent.mType == SnEventType.STOP &&
                                        IsAudioClipInArray(sndEvent.mClip, mQuestionPromptVOs));

        if (bSpeakerButtonOnStopped || bSpeakerButtonOnPlayFinished)
        {
            mPlayingQuestion = false;

            // Stop the speaker button animation
            mSpeakerButton.Play("Stop");
            mSpeakerButton.Update();
            mSpeakerButton.SetInteractive(true);

            // Enable the help button
            UiButton helpButton = (UiButton)mUI.FindItem("HelpBtn");
            helpButton.SetInteractive(true);
        }

        // If the help voice over finished playback, stop the speaker button animation
        if (sndEvent.mType == SnEventType.STOP || sndEvent.mType == SnEventType.END)
        {
            // Help voices end the speaker animation the same way question prompts do.
            if (IsAudioClipInArray(sndEvent.mClip, _HelpVOs))
            {
                // Stop the speaker button animation
                mSpeakerButton.Play("Stop");
                mSpeakerButton.Update();
                mSpeakerButton.SetInteractive(true);
            }
        }

        // Intro and stage voices advance on either STOP or END, so a skip in Update continues the
        // flow just as a natural end does. The short intro starts the stage, the current stage VO
        // starts the question prompt, and each long intro clip starts the next one.
        if (sndEvent.mType == SnEventType.STOP || sndEvent.mType == SnEventType.END)
        {
            if (sndEvent.mClip == _ShortIntroVO)
            {
                StartStage();
            }
            else if (mCurrentQuestionNum < _StageVOs.Length && sndEvent.mClip == _StageVOs[mCurrentQuestionNum])
            {
                PlayQuestion();
            }
            else if (sndEvent.mClip == _LostStageNoDistractorsLeftVO)
            {
                StartStageOverDelayTimer();
            }
            else
            {
                // The last long intro clip records the tutorial as done in ProductData, so later
                // activations get the short intro, and then it starts the stage.
                for (int i = 0; i < _LongIntroVOs.Length; i++)
                {
                    if (sndEvent.mClip == _LongIntroVOs[i])
                    {
                        if ((i == _LongIntroVOs.Length - 1))
                        {
                            if (_GameType == JetPackGameType.JETPACK)
                            {
                                ProductData.AddTutorial("MountainJetPack");
                            }
                            else
                            {
                                ProductData.AddTutorial("MantaRay");
                            }

                            StartStage();
                        }
                        else
                        {
                            SnChannel.Play(_LongIntroVOs[i + 1], "VO_Pool", 0, true, gameObject);
                        }

                        break;
                    }
                }
            }
        }
    }


    // ========================================================================================================================
    // Called from the answer item to record stats
    // ========================================================================================================================
    public void ProcessAnswer(bool bAnsweredCorrectly, CmRK inCmRK, bool bHitByProjectile, JetPackAnswerItem answerItem)
    {
        // Any answer resets the idle prompts.
        mIdleMgr.ResetIdles();

        if (bAnsweredCorrectly)
        {
            mCM.SetResultSuccess(inCmRK);

            // Update answers total bar: 
            UiAnim2D answerStateAnim = (UiAnim2D)mAnswersUiItem.FindChildItemAt(mAnsweredCount);
            // The box at mAnsweredCount turns green (state 1); a wrong answer turns it red (state
            // 2).
            answerStateAnim.Play(1);

            SnChannel.Play(_CorrectSFX, "SFX_Pool", true);
            answerItem.PlayCorrectEffects();

            // After the stage is lost, correct answers still report success to the content manager
            // but earn no points.
            if (!mbLostStage)
            {
                mCorrectAnswerCount++;
            }

            // Answer counts 0-7 play a random correct clip and count 8 (the ninth answer) plays
            // the one-more clip; the tenth answer plays no voice.
            if (mAnsweredCount < 8)
            {
                // Only play correct "ooof" answers if not the last two
                int randomOoofPlay = UnityEngine.Random.Range(0, _CorrectAnswerVOs.Length);
                SnChannel.Play(_CorrectAnswerVOs[randomOoofPlay], "VO_Pool", 0, true, gameObject);
            }
            else if (mAnsweredCount == 8)
            {
                // "One more correct answer!"
                SnChannel.Play(_OneMoreLeftAnswerVO, "VO_Pool", 0, true, gameObject);
            }
        }
        else
        {
            // Every wrong answer is reported to the content manager, whether it was shot or flown
            // into.
            mCM.SetResultFailure(inCmRK);

            // Update answers total bar: 
            UiAnim2D tmp = (UiAnim2D)mAnswersUiItem.FindChildItemAt(mAnsweredCount);
            tmp.Play(2);

            // The remaining life count is also the index of the indicator to hide; going from 3 to
            // 2 hides indicator 2.
            mNumLivesLeft--;
            mLivesUiItem.FindChildItemAt(mNumLivesLeft).SetVisibility(false);

            SnChannel.Play(_WrongSFX, "SFX_Pool", true);
            answerItem.PlayWrongEffects();

            // On the first wrong answer, the voice depends on whether the answer was shot or flown
            // into. On the second, the stage's negative feedback plays, or the question replays if
            // there is none. The third wrong answer loses the stage.
            if (mNumLivesLeft == 2)
            {
                if (bHitByProjectile)
                {
                    // "That's wrong, try again."
                    SnChannel.Play(_ShotRightAnswerVO, "VO_Pool", 0, true, gameObject);
                }
                else
                {
                    // "That's wrong, try again."
                    SnChannel.Play(_RanOverWrongAnswerVO, "VO_Pool", 0, true, gameObject);
                }
            }
            else if (mNumLivesLeft == 1)
            {
                if (mNegativePromptVO)
                {
                    // Instead of playing "That's wrong, try again." play a random VO from the neg feedback.
                    SnChannel.Play(mNegativePromptVO, "VO_Pool", 0, true, gameObject);
                }
                else
                {
                    PlayQuestion();
                }
            }
            else if (mNumLivesLeft == 0)
            {
                // Counted here because the early return skips the increment below; LostGame ends
                // the stage immediately.
                mAnsweredCount++;
                LostGame();
                return;
            }
        }

        mAnsweredCount++;

        // Ten answers, one per item, end the stage after STAGE_OVER_DELAY.
        if (mAnsweredCount == 10)
        {
            // Allow some time for the VO to play first
            StartStageOverDelayTimer();
        }
    }


    // ========================================================================================================================
    // Reset the answers UI items
    // ========================================================================================================================
    private void ResetAnswersUiItems()
    {
        // Update answers total bar: 
        for (int i = 0; i < 10; i++)
        {
            // Each box goes back to state 0 and updates at once, so the reset shows before the
            // next stage.
            UiAnim2D temp = (UiAnim2D)mAnswersUiItem.FindChildItemAt(i);
            temp.Play(0, 0, 0.0f);
            temp.Update();
        }
    }


    /// <summary>
    /// Counted per stage; each item is worth _PointsPerBonusItem.
    /// </summary>
    public void BonusItemCollected()
    {
        mBonusItemsCollected++;
    }


    /// <summary>
    /// Counted per stage; each mine is worth _PointsPerMineDestroyed.
    /// </summary>
    public void OnMineDestroyed()
    {
        mTotalMinesDestroyed++;
    }


    /// <summary>
    /// Begins play for the current stage. It shows the question text and image, loads the prompt
    /// voices and a negative feedback clip from the bundle, and plays the stage VO, whose end
    /// triggers PlayQuestion. Then it hands control to the player.
    /// </summary>
    private void StartStage()
    {
        mIdleMgr.StartIdles();

        mUI.SetInteractive(true);

        // Load the images, & text, and question prompt VO for this stage
        mDisplayAreaText.SetVisibility(false);

        // Question text lines are joined with spaces, and a font is then chosen by length.
        if (mCMarkContent.pGroupList[mCurrentQuestionNum].pDisplayArea.pText != null)
        {
            if (mCMarkContent.pGroupList[mCurrentQuestionNum].pDisplayArea.pText.Count > 0)
            {
                mDisplayAreaText.SetVisibility(true);

                string tmp = mCMarkContent.pGroupList[mCurrentQuestionNum].pDisplayArea.pText[0];

                for (int x = 1; x < mCMarkContent.pGroupList[mCurrentQuestionNum].pDisplayArea.pText.Count; x++)
                {
                    tmp += " " + mCMarkContent.pGroupList[mCurrentQuestionNum].pDisplayArea.pText[x];
                }

                string formattedQuestionString = FormatQuestionString(tmp);
                mDisplayAreaText.SetText(formattedQuestionString);
            }
        }

        mDisplayAreaImage.SetVisibility(false);

        if (mCMarkContent.pGroupList[mCurrentQuestionNum].pDisplayArea.pImage != null)
        {
            if (mCMarkContent.pGroupList[mCurrentQuestionNum].pDisplayArea.pImage.Count > 0)
            {
                // Only the 128x128 image is used; a missing texture logs errors and is set as
                // null.
                if (mCMarkContent.pGroupList[mCurrentQuestionNum].pDisplayArea.pImage.ContainsKey("128x128"))
                {
                    string tmp = mCMarkContent.pGroupList[mCurrentQuestionNum].pDisplayArea.pImage["128x128"];
                    Texture tex = (Texture)mAssetBundle.Load(tmp);

                    if (tex == null)
                    {
                        Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
                        Debug.LogError("!*!*!*!*!*!Display image texture " + tmp + " not in bundle " + CmLessonData.pAssetBundleName + "!*!*!*!*!*!");
                        Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
                    }

                    mDisplayAreaImage.SetTexture(tex);
                    mDisplayAreaImage.SetVisibility(true);
                }
            }
        }

        // Load the question prompt voices
        List<string> tmp2 = mCMarkContent.pGroupList[mCurrentQuestionNum].pPrompt.pAudio["Host"];
        // The Host prompt list is required here. Each clip loads from the bundle in order, so
        // PlayQuestion plays them as a queue and OnSnEvent watches the last one.
        mQuestionPromptVOs = null;
        mQuestionPromptVOs = new AudioClip[tmp2.Count];
        for( int i = 0; i < tmp2.Count; i ++ )
        {
            mQuestionPromptVOs[ i ] = (AudioClip)mAssetBundle.Load( tmp2[ i ] );
            
            if (mQuestionPromptVOs[i] == null)
            {
                Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
                Debug.LogError("!*!*!*!*!*!QuestionPromptVOs " + tmp2[i] + " not in bundle " + CmLessonData.pAssetBundleName + "!*!*!*!*!*!");
                Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
            }
        }

        // Pick the negative feedback voice
        mNegativePromptVO = null;
        // Picks one negative feedback entry at random, then one Host clip within it; an entry
        // without Host leaves no negative clip for this stage.
        if( mCMarkContent.pGroupList[mCurrentQuestionNum].pPrompt.pNegFeedback.Length > 0 )
        {
            int rand = mRand.Next(0, mCMarkContent.pGroupList[mCurrentQuestionNum].pPrompt.pNegFeedback.Length );
            if (mCMarkContent.pGroupList[mCurrentQuestionNum].pPrompt.pNegFeedback[rand].ContainsKey("Host"))
            {
                List<string> tmp3 = mCMarkContent.pGroupList[mCurrentQuestionNum].pPrompt.pNegFeedback[rand]["Host"];

                rand = mRand.Next(0, tmp3.Count);

                mNegativePromptVO = (AudioClip)mAssetBundle.Load(tmp3[rand]);
                
                if (mNegativePromptVO == null)
                {
                    Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
                    Debug.LogError("!*!*!NegativePromptVO " + tmp3[rand] + " not in bundle " + CmLessonData.pAssetBundleName + "!*!*");
                    Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
                }
            }
        }


        // Play intro VO, then question VO during gameplay
        SnChannel.Play(_StageVOs[mCurrentQuestionNum], "VO_Pool", 0, true, gameObject);

        // Enables firing, the stage-over timer and the live score counter in Update.
        mbNormalGamePlayActive = true;

        // Need a game start time, so we don't let the player play the game too quickly (and claim they are 2 or 3 seconds better than target time)
        mGameStartTime = Time.time;
        // With the defaults of 25 and 15, the last playback time is set 10 seconds after the
        // start, so the more-than-15-seconds check in PlayRandomHelpVO first passes just after 25
        // seconds.
        mLastRandomHelpVOPlaybackTime = mGameStartTime + _RandHelpVOStartTime - _RandHelpVOTimeInterval;

        // The avatar leaves the pause and input is enabled only now, after the intros.
        AvAvatar.pState = AvAvatarState.IDLE;
        AvAvatar.pInputEnabled = true;
        mbIsIntroPlaying = false;
    }


    // ========================================================================================================================
    // Start the delay before the stage ends
    // ========================================================================================================================
    public void StartStageOverDelayTimer()
    {
        // Calling this again restarts the delay from the current time.
        mStageOverTime = Time.time + STAGE_OVER_DELAY;
        mStageOverDelayTimerActive = true;
    }


    // ========================================================================================================================
    // Called at the end of every stage; shows the stage done dialog with the score
    // ========================================================================================================================
    public void StageOver()
    {
        // Idle prompts stop while the stage dialog is up.
        mIdleMgr.StopIdles();

        // Turn off the game ui
        mUI.enabled = false;

        // Pop up the stage done dialog
        mGameStageDialogUI.enabled = true;

        // The stage title reflects whether the stage was lost.
        if (mbLostStage)
        {
            ((UiText)mGameStageDialogUI.FindItem("TxtComplete")).SetText("Incomplete!");
        }
        else
        {
            ((UiText)mGameStageDialogUI.FindItem("TxtComplete")).SetText("Complete!");
        }

        AvAvatar.pState = AvAvatarState.PAUSED;

        // The avatar returns to the start marker with input disabled while the dialog is shown.
        AvAvatar.SetPosition(_AvatarStartMarker);
        AvAvatar.pInputEnabled = false;

        ResetAnswersUiItems();
        // Answer textures and the list are released before the group is hidden; the group itself
        // is destroyed at the next SetupStage, EndGame or EndActivity.
        DestroyAnswerTextures();

        mCurrentAnswerGroup.SetActiveRecursively(false);
        mDistroyGroup = true;

        if (!mbLostStage)
        {
            // Completion sounds play only for a stage that was not lost; LostGame plays its own
            // sounds.
            SnChannel.Play(_StageCompleteSFX, "SFX_Pool", 0, true, gameObject);
            SnChannel.Play(_StageCompleteVO, "VO_Pool", 0, true, gameObject);
        }

        ((UiText)mGameStageDialogUI.FindItem("TxtStageNum")).SetText((mCurrentQuestionNum + 1).ToString());

        // Whole seconds since StartStage, truncated; for example 41.7 gives 41, logged as [35,41]
        // against the default target.
        int roundTotalSec = (int)(Time.time - mGameStartTime);
        mLogData += "[" + mTargetTime + "," + roundTotalSec + "],";

        UiItem CorrectDialogItem = mGameStageDialogUI.FindItem("TxtCorrect");
        ((UiText)CorrectDialogItem.FindChildItem("TxtCorrectNum")).SetText((mCorrectAnswerCount).ToString());
        int correctPoints = mCorrectAnswerCount * _PointsPerCorrectAnswer;
        Debug.Log("mCorrectAnswerCount: " + mCorrectAnswerCount);
        Debug.Log("_PointsPerCorrectAnswer: " + _PointsPerCorrectAnswer);
        ((UiText)CorrectDialogItem.FindChildItem("TxtPointsNum")).SetText((correctPoints).ToString());

        UiItem bonusDialogItem = mGameStageDialogUI.FindItem("TxtBonuses");
        ((UiText)bonusDialogItem.FindChildItem("TxtBonusesNum")).SetText((mBonusItemsCollected).ToString());
        int bonusPoints = mBonusItemsCollected * _PointsPerBonusItem;
        ((UiText)bonusDialogItem.FindChildItem("TxtPointsNum")).SetText((bonusPoints).ToString());

        int minesDestroyedPoints = mTotalMinesDestroyed * _PointsPerMineDestroyed;
        ((UiText)mGameStageDialogUI.FindItem("TxtMineBonus").FindChildItem("TxtMineBonusNum")).SetText(mTotalMinesDestroyed.ToString());
        ((UiText)mGameStageDialogUI.FindItem("TxtMineBonus").FindChildItem("TxtPointsNum")).SetText((minesDestroyedPoints).ToString());

        // Stage points are added to the round total, for example 8 correct × 25 + 2 bonus × 10 + 3
        // mines × 5 = 235. The total line then shows the running round score.
        mScore += correctPoints + bonusPoints + minesDestroyedPoints;
        ((UiText)mGameStageDialogUI.FindItem("TxtTotal").FindChildItem("TxtPointsNum")).SetText(mScore.ToString());

        // Stopping normal play and the timer keeps Update from calling StageOver a second time.
        mbNormalGamePlayActive = false;
        mStageOverDelayTimerActive = false;

        AvAvatarController avatarController = (AvAvatarController)AvAvatar.pObject.GetComponent("AvAvatarController");
        // Clears the invincibility set by a mine hit.
        avatarController.pInvincible = false;
        AvAvatar.PlayAnim(avatarController.pCurrentStateData._StateAnims._Idle, WrapMode.Loop);


        // Clearing the prompts makes PlayQuestion do nothing, and stops OnSnEvent matching prompt
        // clips until the next StartStage.
        mQuestionPromptVOs = null;
    }


    /// <summary>
    /// Live score shown during play: the round total plus the current stage's points, for example
    /// 235 + (5 × 25 + 0 + 2 × 5) = 370.
    /// </summary>
    private int GetCurrentScore()
    {
        int correctPoints = mCorrectAnswerCount * _PointsPerCorrectAnswer;
        int bonusPoints = mBonusItemsCollected * _PointsPerBonusItem;
        int minesDestroyedPoints = mTotalMinesDestroyed * _PointsPerMineDestroyed;

        return mScore + correctPoints + bonusPoints + minesDestroyedPoints;
    }


    /// <summary>
    /// Decides and shows the round's rewards. A white dollar is earned when the last stage was not
    /// lost, and a gold one when the round score also reaches the gold threshold for the current
    /// difficulty. Each is added to the level info only if none was held before. The message and
    /// its voice depend on which dollars were earned and which were already held.
    /// </summary>
    private void GiveRewards()
    {
        // No rewards for failures
        bool gaveMongoGold = false;
        bool gaveGold = false;

        UiAnim2D wdAnim2D = (UiAnim2D)mGameRoundDialogUI.FindItem("AniSandDollarWhite");
        UiAnim2D gdAnim2D = (UiAnim2D)mGameRoundDialogUI.FindItem("AniSandDollarGold");

        // Default the dollar graphics to nothing awarded
        wdAnim2D.Play(0);
        gdAnim2D.Play(0);

        bool wasMongoGoldPreviouslyEarned = false;
        bool wasGoldPreviouslyEarned = false;

        GameObject rewardSystem = GameObject.Find("PfRewardSystem");

        if (rewardSystem != null)
        {
            RewardSystem component = (RewardSystem)rewardSystem.GetComponent("RewardSystem");

            if (component != null)
            {
                RewardLevelInfo rewardLevelInfo = component.GetRewardLevelInfo();
                LevelInfo levelInfo = component.GetLevelInfo();

                if (rewardLevelInfo != null)
                {
                    int difficulty = component.pCurrentDifficulty;

                    int wdCountBefore = levelInfo.mNumWD;
                    int gdCountBefore = levelInfo.mNumGD;

                    // The held-before flags keep the dollar graphics lit for earlier wins, even
                    // when nothing is earned this round.
                    wasMongoGoldPreviouslyEarned = (wdCountBefore > 0);
                    wasGoldPreviouslyEarned = (gdCountBefore > 0);


                    // Earned?
                    if (!mbLostStage)
                    {
                        gaveMongoGold = true;

                        // Never award more than one WD
                        if (wdCountBefore == 0)
                        {
                            // Added only on the first award, so repeat wins leave the count
                            // unchanged.
                            levelInfo.IncrementWD(rewardLevelInfo._IncrSD);
                            Debug.Log("SD awarded");
                        }
                    }

                    // Gold needs a non-empty threshold array and mScore at or above the threshold;
                    // for example, a threshold of 300 and a score of 310 earns gold.
                    if ((rewardLevelInfo._GoldDollars != null) && (rewardLevelInfo._GoldDollars.Length > 0) && (mScore >= rewardLevelInfo._GoldDollars[difficulty]) && (!mbLostStage))
                    {
                        gaveGold = true;

                        // Never award more than one GD
                        if (gdCountBefore == 0)
                        {
                            levelInfo.IncrementGD(rewardLevelInfo._IncrGD);
                            Debug.Log("GD awarded");
                        }
                    }

                    DisplayCounter(levelInfo, wdCountBefore, gdCountBefore, wdAnim2D, gdAnim2D);

                    component.SetRewardStatus();


                    // Show messages is dialog
                    UiItem rewardMsg = mGameRoundDialogUI.FindItem("TxtRewardMsg");

                    // Any playing voice stops so the reward message voice can be heard.
                    SnChannel.StopPool("VO_Pool");

                    // Message order: both earned for the first time, both earned again, then any
                    // gold, then white only (first time or again), and finally nothing earned.
                    if (gaveMongoGold && gaveGold && (gdCountBefore == 0) && (wdCountBefore == 0))
                    {
                        rewardMsg.SetText(mGameRoundDialogUI._RewardMsgWhiteAndGoldSandollar.text);
                        SnChannel.Play(mGameRoundDialogUI._RewardMsgWhiteAndGoldSandollar._VO, "VO_Pool", 0, true, gameObject);
                    }
                    else if (gaveMongoGold && gaveGold && (gdCountBefore != 0) && (wdCountBefore != 0))
                    {
                        rewardMsg.SetText(mGameRoundDialogUI._RewardMsgGoldAgain.text);
                        SnChannel.Play(mGameRoundDialogUI._RewardMsgGoldAgain._VO, "VO_Pool", 0, true, gameObject);
                    }
                    else if (gaveGold)
                    {
                        rewardMsg.SetText(mGameRoundDialogUI._RewardMsgGoldSandDollar.text);
                        SnChannel.Play(mGameRoundDialogUI._RewardMsgGoldSandDollar._VO, "VO_Pool", 0, true, gameObject);
                    }
                    else if (gaveMongoGold)
                    {
                        if (wdCountBefore == 0)
                        {
                            rewardMsg.SetText(mGameRoundDialogUI._RewardMsgWhiteSandDollar.text);
                            SnChannel.Play(mGameRoundDialogUI._RewardMsgWhiteSandDollar._VO, "VO_Pool", 0, true, gameObject);
                        }
                        else
                        {
                            rewardMsg.SetText(mGameRoundDialogUI._RewardMsgWhiteAgain.text);
                            SnChannel.Play(mGameRoundDialogUI._RewardMsgWhiteAgain._VO, "VO_Pool", 0, true, gameObject);
                        }

                    }
                    else
                    {
                        rewardMsg.SetText(mGameRoundDialogUI._RewardMsgNoSandDollars.text);
                        SnChannel.Play(mGameRoundDialogUI._RewardMsgNoSandDollars._VO, "VO_Pool", 0, true, gameObject);
                    }
                }
            }
        }

        // Display the count
        if (wdAnim2D != null)
        {
            // The dollar graphic lights up if it was earned now or earlier.
            if (gaveMongoGold || wasMongoGoldPreviouslyEarned)
            {
                wdAnim2D.Play(1);
            }
        }

        if (gdAnim2D != null)
        {
            if (gaveGold || wasGoldPreviouslyEarned)
            {
                gdAnim2D.Play(1);
            }
        }


        // Show the game roud over dialog
        mGameRoundDialogUI.enabled = true;
    }


    /// <summary>
    /// Shows a total beside a dollar only when its count went from zero to a positive number this
    /// round; otherwise the text stays empty.
    /// </summary>
    private void DisplayCounter(LevelInfo info, int wdCountBefore, int gdCountBefore, UiAnim2D wdAnim2D, UiAnim2D gdAnim2D)
    {
        UiItem txtWDTotal = wdAnim2D.FindChildItem("TxtTotalNum");
        UiItem txtGDTotal = gdAnim2D.FindChildItem("TxtTotalNum");

        txtWDTotal.SetText("");
        txtGDTotal.SetText("");

        if (wdCountBefore == 0)
        {
            if (info.mNumWD != wdCountBefore)
            {
                Debug.Log("wd count set to " + info.mNumWD);
                txtWDTotal.SetText(info.mNumWD.ToString());
            }
        }

        if (gdCountBefore == 0)
        {
            if (info.mNumGD != gdCountBefore)
            {
                Debug.Log("gd count set to " + info.mNumGD);
                txtGDTotal.SetText(info.mNumGD.ToString());
            }
        }
    }


    /// <summary>
    /// Formats seconds as two-digit minutes and seconds; 125 gives "02:05".
    /// </summary>
    private string ConvertSecondsToTimeFormat(int sec)
    {
        int minutes = sec / 60;
        string retVal = minutes.ToString("D2") + ":" + (sec - (60 * minutes)).ToString("D2");
        return retVal;
    }


    /// <summary>
    /// Advances the stage index. It continues with another stage while the round has stages left
    /// and the last stage was not lost. Otherwise, free play returns to the lesson menu through
    /// EndGame, and other modes compute the final score and show the round dialog.
    /// </summary>
    public void NextStage()
    {
        mCurrentQuestionNum++;

        if (mCurrentQuestionNum < mMinNumQuestionsPerRound && (!mbLostStage))
        {
            SetupStage();
        }
        else if (WiiFrameUpdate.pGameMode == GameMode.FREE_PLAY)
        {
            EndGame();
        }
        else
        {
            ComputeFinalScore();
        }
        
    }


    // ========================================================================================================================
    // 
    // ========================================================================================================================
    public void LostGame()
    {
        // Loss is marked before StageOver so the dialog shows Incomplete and skips the completion
        // sounds.
        mbLostStage = true;
        mbNormalGamePlayActive = false;

        // The loss voice plays here; StageOver plays no voice for a lost stage.
        SnChannel.Play(_LostStageSFX, "SFX_Pool", 0, true, gameObject);
        SnChannel.Play(_LostStageVO, "VO_Pool", 0, true, gameObject);

        StageOver();
    }


    // ========================================================================================================================
    // Calc the final score - maybe zero
    // ========================================================================================================================
    private void ComputeFinalScore()
    {
        // The final score is the round total accumulated by StageOver, which is zero if nothing
        // was scored.
        GameOver(mScore);
    }


    /// <summary>
    /// Completes the round. It appends the final score to the log, fills the round dialog's title
    /// and score, ends the content round, unloads the bundle, and then grants rewards, which
    /// finally enables the round dialog.
    /// </summary>
    private void GameOver(int goldEarned)
    {
        mLogData += goldEarned;

        mGameStageDialogUI.enabled = false;

        UiText roundDoneTitle = (UiText)mGameRoundDialogUI.FindItem("TxtRound");

        if (mbLostStage)
        {
            roundDoneTitle.SetText("Round Incomplete!");
        }
        else
        {
            roundDoneTitle.SetText("Round Complete!");
        }

        if (!mbLostStage) 
        {
            SnChannel.Play(_RoundCompleteSFX, "SFX_Pool", 0, true, gameObject);
        }

        ((UiText)mGameRoundDialogUI.FindItem("TxtCoinNum")).SetText(goldEarned.ToString());

        if (mCM.EndRound(true))
        {

        }


        Debug.Log("mbLostStage is " + mbLostStage + " " + goldEarned);

        Debug.Log("Unloading bundle info " + mBundleURL);
        // The bundle is unloaded only after all stages have loaded their assets; GiveRewards below
        // uses only reward data and dialog assets.
        RsResourceManager.Unload(mBundleURL);


        GiveRewards();
    }


    // ========================================================================================================================
    // Called from UiJetpackGameRound OnPress(); replay button
    // ========================================================================================================================
    public void EndGame()
    {
        // Returns to the lesson menu. It clears answer state, removes the answer group, pauses the
        // avatar, stops music and voice, and unloads the bundle; a new round starts again from
        // LessonMenuDone.
        ResetAnswersUiItems();
        DestroyAnswerTextures();

        mQuestionPromptVOs = null;

        DestroyAndUnloadAnswerGroup();

        AvAvatar.pState = AvAvatarState.PAUSED;

        // Set it back to the lesson menu
        mbNormalGamePlayActive = false;

        // Only the lesson menu stays enabled; the three game dialogs are switched off.
        mLessonMenuUI.enabled = true;

        mUI.enabled = false;
        mGameStageDialogUI.enabled = false;
        mGameRoundDialogUI.enabled = false;

        // Stop any music playing in the game round dialogs
        SnIChannel musicChannel = SnChannel.FindChannel("Music_Pool", "MusicChannel");
        musicChannel.Stop();

        // Flush any VO just in case
        SnIChannel vOChannel = SnChannel.FindChannel("VO_Pool", "VOChannel");
        if (vOChannel != null) { vOChannel.Stop(); }

        Debug.Log("Unloading bundle info " + mBundleURL);
        RsResourceManager.Unload(mBundleURL);

        mUI.SetInteractive(false);
    }


    /// <summary>
    /// Leaves the game. Free play goes to GameMenu, and otherwise the hub scene for the game type,
    /// with its exit marker as the start location; if neither type matches, the previous level
    /// loads.
    /// </summary>
    public void EndActivity()
    {
        string lastScene = RsResourceManager.pLastLevel;

        DestroyAndUnloadAnswerGroup();

        if (WiiFrameUpdate.pGameMode == GameMode.FREE_PLAY)
        {
            lastScene = "GameMenu";
        }
        else if (_GameType == JetPackGameType.JETPACK)
        {
            lastScene = "IslandHub";
            AvAvatar.pStartLocation = "PfMarker_IhMtnJetPackExit";
        }
        else if (_GameType == JetPackGameType.MANTARAY)
        {
            lastScene = "ScubaHub";
            AvAvatar.pStartLocation = "PfMarker_SbMantaRayExit";
        }

        // Cleared so that the next level does not activate this object's name.
        CoCommonLevel._ActivateObjectOnLoad = null;
        RsResourceManager.LoadLevel(lastScene);
    }


    void Update()
    {
        // While the game is paused nothing here runs, including the additive-load poll and the
        // stage-over timer.
        if (WiiFrameUpdate.pIsGamePaused)
        {
            return;
        }

        if (mAdditiveLevelReady)
        {
            AdditiveLevelLoaded();
        }

        WiiRemote wiiremote = WiiInput.GetControllerState(0);

        // Firing needs normal play, no dialog open and mFireProjectile set. In the editor, Space
        // fires when the remote reports an error; otherwise the B button fires.
        if (mbNormalGamePlayActive && (!mGameStageDialogUI.enabled) && (!mGameRoundDialogUI.enabled) && mFireProjectile)
        {
            if (((UnityEngine.Application.isEditor) && (wiiremote.error != WiiErrorStatus.None) && Input.GetKeyDown(KeyCode.Space))
                || ((wiiremote.error == WiiErrorStatus.None) && (wiiremote.GetButtonDown(WiiButton.B))))
            {
                FireProjectile();
            }
        }


        SnIChannel vOChannel = SnChannel.FindChannel("VO_Pool","VOChannel");

        // If the space key or the button up is hit during the intro, skip the intro VO
        if ((UiInterface.mClickProcessedFrame != Time.frameCount) && mbIsIntroPlaying)
        {
            // A skip is ignored on a frame whose click the UI already handled. Marking the input
            // as processed stops the same press from being used elsewhere, and stopping the
            // channel sends the STOP event that OnSnEvent uses to move on.
            if (Input.GetKeyUp(KeyCode.Space) || wiiremote.GetButtonUp(WiiButton.Down))
            {
                UiInterface.MarkInputProcessed();

                // Input glitch can persist after a dialog has been dismissed
                Input.ResetInputAxes();

                // Stop VOs from playing
                vOChannel.Stop();

                mbIsIntroPlaying = false;
            }
        }


        // The stage-over timer runs only during normal play.
        if (mbNormalGamePlayActive && mStageOverDelayTimerActive)
        {
            if (Time.time > mStageOverTime)
            {
                StageOver();
            }
        }


        // Cheats for testing where avatar is and moving her vertically
        if (mCheatsEnabled)
        {
            // Alt+1, Alt+2 and Alt+3 set the avatar to the start height, one LEVEL_SPACING above
            // it, or 30 above it.
            if (Input.GetKey(KeyCode.LeftAlt))
            {
                if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Alpha3))
                {
                    Vector3 pos = AvAvatar.GetPosition();

                    if (Input.GetKeyDown(KeyCode.Alpha1))
                    {
                        pos.y = _AvatarStartMarker.position.y + 0.0f;
                    }
                    else if (Input.GetKeyDown(KeyCode.Alpha2))
                    {
                        pos.y = _AvatarStartMarker.position.y + LEVEL_SPACING;
                    }
                    else if (Input.GetKeyDown(KeyCode.Alpha3))
                    {
                        pos.y = _AvatarStartMarker.position.y + 30.0f;
                    }

                    AvAvatar.SetPosition(pos);
                }
            }
        }

        // Update the score counter
        if (mbNormalGamePlayActive)
        {
            mPointCounterText.SetText( GetCurrentScore().ToString() );
        }
    }

    /// <summary>
    /// Plays a random help clip when more than _RandHelpVOTimeInterval seconds have passed since
    /// the last one, then restarts the interval from the current time.
    /// </summary>
    private void PlayRandomHelpVO()
    {

        float timeNow = Time.time;

        if (timeNow - mLastRandomHelpVOPlaybackTime > _RandHelpVOTimeInterval)
        {
            mLastRandomHelpVOPlaybackTime = timeNow;
            int randomIndex = mRand.Next(0, _HelpVOs.Length);
            SnChannel.Play(_HelpVOs[randomIndex], "VO_Pool", -1, false);
        }
    }


    /// <summary>
    /// Auto-aims a shot. Among active answer items within 3 units of the avatar's height, it takes
    /// the nearest one almost straight ahead on the horizontal plane and fires level at it at 75
    /// units per second. With no such item, it fires along the avatar's forward axis. A sleeping
    /// avatar cannot fire.
    /// </summary>
    private void FireProjectile()
    {
        AvAvatarController avatarController = (AvAvatarController)AvAvatar.pObject.GetComponent("AvAvatarController");

        if( avatarController.pIsSleeping )
        {
            return;
        }

        Vector3 pos = AvAvatar.GetPosition();
        Vector2 avPos = new Vector2( pos.x, pos.z );

        Vector2 facing = new Vector2( AvAvatar.pObject.transform.forward.x, AvAvatar.pObject.transform.forward.z );

        GameObject closest = null;
        float closestDist = 10000.0f;

        foreach( GameObject go in mAnswerItemList )
        {
            if( go.active )
            {
                if (Mathf.Abs(go.transform.position.y - pos.y) < 3)
                {
                    Vector2 goPos = new Vector2( go.transform.position.x, go.transform.position.z );
                    Vector2 delta = ( goPos - avPos );
                    Vector2 unitDelta = delta / delta.magnitude;
                    float deltaMag = delta.magnitude;

                    // The dot of the unit direction with the flattened forward vector must exceed
                    // 0.992, which is about 7 degrees off-axis for a level avatar, so only items
                    // nearly straight ahead count.
                    float dot = Vector2.Dot( unitDelta, facing );

                    if( dot > 0.992f )
                    {
                        if( deltaMag < closestDist )
                        {
                            closest = go;
                            closestDist = deltaMag;
                        }
                    }
                }
            }
        }

        Vector3 dir = AvAvatar.pObject.transform.TransformDirection( Vector3.forward );

        if( closest != null )
        {
            // Flattening y keeps the shot level even when the target sits up to 3 units higher or
            // lower.
            dir = closest.transform.position - AvAvatar.pObject.transform.position;
            dir.y = 0;
            dir = dir.normalized;
        }

        // Spawned 1 unit up and 1 unit forward from the avatar; collisions with the avatar's root
        // collider are ignored so the shot does not hit the shooter.
        Vector3 start = AvAvatar.pObject.transform.position + ( Vector3.up * 1.0f ) + ( AvAvatar.pObject.transform.forward * 1.0f );

        Rigidbody ammo = (Rigidbody)Instantiate( _Projectile, start, AvAvatar.pObject.transform.rotation );
        ammo.velocity = dir * 75.0f;

        Physics.IgnoreCollision(ammo.collider, AvAvatar.pObject.transform.root.collider);

        AvAvatar.PlayAnim(avatarController.pCurrentStateData._StateAnims._Idle, WrapMode.ClampForever);
        AudioSource.PlayClipAtPoint(_FireSFX, Camera.main.transform.position);
    }


    // ========================================================================================================================
    // Deduct a life when hit by a mine
    // ========================================================================================================================
    public void OnMineExplosion()
    {
        // Ignored once lives are out or while the avatar is invincible. A hit makes the avatar
        // invincible, and only StageOver clears that flag.
        if (mNumLivesLeft > 0)
        {
            AvAvatarController avatarController = (AvAvatarController)AvAvatar.pObject.GetComponent("AvAvatarController");

            if (!avatarController.pInvincible)
            {
                avatarController.pInvincible = true;
                mNumLivesLeft--;

                // 3, 2, 1 - works like this
                mLivesUiItem.FindChildItemAt(mNumLivesLeft).SetVisibility(false);

                // Losing the last life to a mine loses the stage only during normal play.
                if ((mNumLivesLeft == 0) && (mbNormalGamePlayActive))
                {
                    LostGame();
                }
            }
        }
    }


    // ========================================================================================================================
    // We need a way to destroy the answer group context, and possibly not have loaded an answer group.   The second part of
    // the non-obvious behaviour is that DestroyObject set's sub objects to inactive (so we set that answer container 
    // object to active again). 
    // The sequence:
    // 1. Load a level additively
    // 2. Find the game object (so it's loaded - nothing to do with additive level load)
    // 3. Set it to active (so we have control of it)
    // 4. Stop doing anything to it until it's time to stop playing, at which point:
    //    4a. Destory it's root
    //    4b. You can't Destroy the root for some reason (understand why in relation to an additively loaded level later)
    //    4c. Set it to active (before at least asking to set to recursive? (it still shows sub meshes/objects)
    //    4d. Find "JetpackGameContainer"
    //    4e. "Destroy( That Object )"
    //    4f. Then gameobject "Unload() " ...?
    // Thats the sequence, for a 1 stage game.    
    // ========================================================================================================================
    public void DestroyAndUnloadAnswerGroup()
    {
        // Destroys the group root and, if present, the container object for this game type. This
        // runs before each new group loads, on EndGame and on EndActivity.
        if (mCurrentAnswerGroup != null)
        {
            string jetpackGameContainerString = "";
            Destroy(mCurrentAnswerGroup);
            mCurrentAnswerGroup = null;
            if (_GameType == JetPackGameType.JETPACK)
            {
                jetpackGameContainerString = "JetPackGameContainer";
            }
            else
            {
                jetpackGameContainerString = "MantaRayGameContainer";
            }

            if (GameObject.Find(jetpackGameContainerString) != null)
            {
                Destroy(GameObject.Find(jetpackGameContainerString));
            }
        }

        Debug.Log("Try to unload additive level :" + mAdditiveLevelName);
        // The scene name outlives the group object so its assets can still be unloaded; clearing
        // it afterwards means the unload runs once per loaded group.
        if (mAdditiveLevelName != "")
        {
            Application.UnloadLevelAssets(mAdditiveLevelName, true);
            Application.UnloadBundles(mAdditiveLevelName);

            // No more mAdditiveLevelName
            mAdditiveLevelName = "";
        }
    }
}
