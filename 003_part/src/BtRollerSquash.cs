/*
 * Runs a multiple-choice question game in which the player moves a ball through level layouts that
 * are loaded additively. Each stage loads a layout and fills four answer objects from lesson
 * content, then plays the question prompt. Once ProcessAnswer receives an answer, a countdown to
 * reach the goal starts and the enemies patrol. Update drives the shared state by polling for the
 * pending layout, repeating the prompt, releasing delayed voiceovers and ticking the countdown.
 * The first stage runs LessonMenuDone, ActivateLevelGroup, AdditiveLevelLoaded and the content
 * chain from SetUpContent to DisplayQuestion; later stages run NextStage, SetupNewStage,
 * ActivateLevelGroup and ContinueSetupNewStage, and the round ends through GiveRewards and
 * ComputeFinalScore.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Main controller for the roller squash question mini game.
/// </summary>
public class BtRollerSquash : RollerSquash 
{

	private	const float _WrongFlashInterval = 0.25f;
	private	const int _WrongFalshLoopTime = 5;
	
    /// <summary>
    /// DestroyParticles destroys whatever objects other code stores through these two properties.
    /// </summary>
    public GameObject pGoalItemParticle { get { return mGoalItemParticle; } set { mGoalItemParticle = value; } }
	public GameObject pAnsItemParticle { get { return mAnswerItemParticle; } set { mAnswerItemParticle = value; } }	
	/// <summary>
	/// Layout reload period: ActivateLevelGroup picks a new random layout only when
	/// mCurrentQuestionNum is a multiple of this value, and it forces values of 0 or less to 1
	/// before dividing.
	/// </summary>
	public int _NumStagesForLayoutReload = 4;
	/// <summary>
	/// Seconds of silence after the question prompt before Update replays it; the clock only
	/// advances while the prompt is not playing and no answer has been taken.
	/// </summary>
	public float _DelayForQuestionVORepeat = 10.0f;
	
	private bool mAwardBlueSandDollar = false;
	private bool mAwardGoldSandDollar = false;
	private int mCurrentNumBlueSandDollars = 0;
	private int mCurrentNumGoldSandDollars = 0;
	/// <summary>
	/// Seconds since PlayQuestion last ran; a negative value freezes the automatic repeat in
	/// Update, and EndGame and OnBackButton set it back to -1.
	/// </summary>
	private float mTimeSinceQuestionVOPlayed = -1;
	/// <summary>
	/// Channel returned by the last PlayQuestion; IsQuestionPlaying reads its pIsPlaying.
	/// </summary>
	private SnIChannel mQuestionVOSnChannelInterface = null;
	
	public TextAsset _TutorialXML;
	private bool mLessonMenuLoaded = false;
	public string _GameModuleName;
	public int _MaxBlueSandDollars;
	public int _MaxGoldSandDollars;
	private bool mTutorialPlayed = false;
	public string _TutorialTableName = "tnBtFirstTime";
	public GameObject _TutorialDB;
	/// <summary>
	/// GiveRewards awards a first blue sand dollar only when the number of rounds marked FINISHED
	/// reaches this count.
	/// </summary>
	public int _MinLessonsToCompleteForBlueSD = 10;
	private bool mLostGame = false;
	/// <summary>
	/// Countdown length in seconds, armed by ProcessAnswer; ComputeStageScore replaces 0 with 100
	/// before dividing by it, and that change stays in the field.
	/// </summary>
	public float _MaxTimeToReachGoal = 0;
	private UiItem mUiTimer;
	private UiItem mUiTimerBkg;
	/// <summary>
	/// Seconds left on the goal countdown. 999 is the idle value set by ResetValueOnStageChange,
	/// which UpdateTimeCounter never ticks; ComputeStageScore reads whatever is left when the stage
	/// ends.
	/// </summary>
	private float mfTimeCounterOnAnswerTrigger = 0;
	/// <summary>
	/// When true, Update calls UpdateTimeCounter every frame; ShowandStartTimer and
	/// HideandStopTimer switch it.
	/// </summary>
	private bool mStartTimer = false;	
	/// <summary>
	/// Layout scene names for each gameplay level; ActivateLevelGroup chooses one array by
	/// CmLessonData.pGamePlayLevel and draws names from it at random.
	/// </summary>
	public string[] _EasyLevelGroupNames;
	public string[] _MediumLevelGroupNames;
	public string[] _HardLevelGroupNames;
	/// <summary>
	/// When not empty, every stage loads this one layout instead of a random pick.
	/// </summary>
	public string _TestLevelGroupName;
	/// <summary>
	/// Ordered font list: FormatQuestionString indexes entries 0, 1, 3, 4, 5 and 6, so at least
	/// seven are needed, and FormatAnswerItemString tries them in order until the text fits.
	/// </summary>
	public Font[] _AnswerItemFonts;
	/// <summary>
	/// Cycled through mHardHelpNo by OnHelp and OnSnEvent.
	/// </summary>
	public AudioClip[] _HardHelpVOs;
	public AudioClip[] _CorrectAnswerVOs;
	public AudioClip[] _NegetiveFeedBackVOs; 
	public AudioClip _CorrectSFX;
	public AudioClip _WrongSFX;
	public AudioClip _QuesitonCompleteVO;
	public AudioClip _QuestionCompleteSFX;
	/// <summary>
	/// Indexed by mCurrentQuestionNum: PlayStagePrompt plays the entry for the current stage, and
	/// OnSnEvent starts the question prompt when that same entry ends.
	/// </summary>
	public AudioClip[] _StageDialogueVOs;
	public AudioClip _LoseStageSFX;
	public AudioClip _LoseStageVO;
	public AudioClip _BkgMusicEnemyWake;
	public AudioClip _BkgMusicFromStartup;
	public AudioClip _PunkAlertSFX;
	/// <summary>
	/// The four answer objects of the current question, rebuilt by SetUpAnswers and walked by
	/// DestroyAnswerTextures.
	/// </summary>
	private List<GameObject> mAnswerItemList;
	public Texture _VOItemTexture;
	public GameObject _StageEndObject;
	public GameObject _RoundEndObject;
	
	public int _CorrectAnsScoreFirstTry = 0;
	/// <summary>
	/// Size of mCurrentCollectibles after each ResetValueOnStageChange; DisbleBonusItem fills ten
	/// slots, so it must be at least ten.
	/// </summary>
	public int _CollectibleNumPerLevel = 0;
	[System.NonSerialized] public CoIdleManager mIdleMgr;
	public string _LessonMenuName;
	public string _StageEndName;
	public string _RoundEndName;
	public string _GoalItemName;
	public string _AnswerItemName;
	public string _CollectibleItemName0;
	public string _CollectibleItemName;
	private UiLesson mLessonMenuUI = null;
	private string[] mCurrentLevelGroupNames = null;
	private GameObject mCurrentAnswerGroup = null;
	private GameObject mEndRoundDB = null;
	/// <summary>
	/// Set right after LoadLevelAdditive so that Update keeps calling AdditiveLevelLoaded until the
	/// layout's root object can be found.
	/// </summary>
	private bool mAdditiveLevelReady = false;
	/// <summary>
	/// Name of the loaded layout scene, which is also the name of its root object; it is kept
	/// between stages so the same layout can be loaded again.
	/// </summary>
	private string mAdditiveLevelName;
	private TextureText	mTextureText = null;
	private string mLogData = "";
	/// <summary>
	/// Zero-based index of the current question, which also serves as the stage number;
	/// OnStageComplete and LostGame increment it, so it reads 1 after the first stage ends.
	/// </summary>
	private int mCurrentQuestionNum = 0;
	/// <summary>
	/// Round length; NextStage moves to the final score once mCurrentQuestionNum reaches it.
	/// </summary>
	private int mMinNumQuestionsPerRound = 10;
	private CmInterface mCM = null;
	private CmRK mRK = null;
	private CmMCContent mContent = null;
	
	private UiAnim2D mSpeakerButton = null;
	private UiText mDisplayAreaText = null;
	private UiItem mDisplayAreaImage = null;
	private AudioClip[] mQuestionPromptVOs = null;	
	private AudioClip mNegativePromptVO = null;	
	/// <summary>
	/// True until the first question is displayed; DisplayQuestion then takes the one-time tutorial
	/// and intro path instead of playing the stage prompt.
	/// </summary>
	private	bool mStarting = true;
	private int mCurrentPoints = 0;
	private int mEarnedMoney = 0;
	/// <summary>
	/// Local copy of health, reset to 3 at each stage; OnHealthUpdate keeps it in step with the
	/// HUD.
	/// </summary>
	private int mPlayerHlth = 3;
	private bool mGameOver = false;
	
	/// <summary>
	/// Update lets Space stop the VO pool only while this is set and no tutorial is playing.
	/// </summary>
	private bool mbLongIntro = false;
    /// <summary>
    /// Index of the next clip in _HardHelpVOs; it advances when that clip ends or is stopped and
    /// wraps back to 0.
    /// </summary>
    private int mHardHelpNo = 0;
    private UiBtEndStage mStageEndUI;
	private UiBtEndRound mRoundEndUI;
	private UiRoundIndicator mRoundIndicatorManager;
	/// <summary>
	/// True once an answer has been processed in this stage; it stops the prompt repeat in Update
	/// and skips proximity VO setup.
	/// </summary>
	[System.NonSerialized] public bool mAnsReached = false;
	/// <summary>
	/// Stage score parts: mCorrectAnsScore plus mGoalReachedScore give mStageScore, which
	/// ComputeStageScore adds to mGameTotalScore.
	/// </summary>
	private int mCorrectAnsScore = 0;
	private int mGoalReachedScore = 0;
	private int mStageScore = 0;
	private int mGameTotalScore = 0;
	/// <summary>
	/// Counts correct answers in the round; SetGameMCMEndRorund ends the round as a success once it
	/// reaches mMinNumQuestionsPerRound.
	/// </summary>
	private int mStageCounter = 0;
		
	private string mBundleURL = "";
	private BtAnswerItem mAnswerItem;
	private BtGoalItem mGoalItem;	
	private GameObject mGoalItemParticle;
	private GameObject mAnswerItemParticle;
	
	private int mIndex;
	/// <summary>
	/// Pending delayed voiceover: while mWaitForVOPlay is set, Update counts mWaitForVOTime down in
	/// seconds and then plays mNextVO; a new request replaces the one already pending.
	/// </summary>
	private bool mWaitForVOPlay = false;
	private AudioClip mNextVO;
	private float mWaitForVOTime = 0f;
	/// <summary>
	/// Collectible objects of the current layout by slot, filled by DisbleBonusItem and read by
	/// EnableBonusItem.
	/// </summary>
	private GameObject[] mCurrentCollectibles;
	public	float	_EnemyPatrolSpeed = 2.5f;
	
	/// <summary>
	/// Static, so every instance shares it; Start and InitializeContent each create a new one.
	/// </summary>
	private static System.Random mRand;
	
	private bool mIsWiiTutorialPlaying = false;	
	private bool mbFirstTimeLevelLoad = false;
	/// <summary>
	/// False until the first question prompt of a stage ends; OnSnEvent then enables the HUD and
	/// calls OnStartGame once, and ResetValueOnStageChange clears it again.
	/// </summary>
	[System.NonSerialized] public bool mAllIntroVOPlayed = false;
	private bool mLessonMenuToLoad = false;
	/// <summary>
	/// Loaded lesson bundle; it is null before loading or when the lesson names no bundle, and
	/// every content lookup then yields null.
	/// </summary>
	private RsBundle mAssets = null;
	private AudioClip mCurrentSandDollarVO = null;
        
    /// <summary>
    ///  The AwakeCall is called when this script instance is being loaded.
    /// </summary>
   private void AwakeCall()
    {
		// Runs from Start rather than from the engine; it caches the HUD, ball and camera, then
		// places the ball at its start.
		mToolbarHUD  = _HUDObject.GetComponent("UiToolbarHUD") as UiToolbarHUD;	
		mBall  = 	_Ball.GetComponent("BtRollerSquashBall") as BtRollerSquashBall;		
		
		// When no camera is assigned, it falls back to a fixed scene path.
		if (_Camera == null)
		{
			_Camera = GameObject.Find ("PfRollerSquashLevel/RollerSquashCamera");
		}
		
		mCamera = _Camera.GetComponent("RollerSquashCamera") as RollerSquashCamera;		
		
		mCamera.mBall  = mBall;
		MoveBallToStart();          

		Debug.Log ("----------------------------------------------------- from Awake");
    } 

	/// <summary>
	/// Marks the tutorial as played and always starts the intro, since mbLongIntro is set just
	/// before it is tested.
	/// </summary>
	public void OnWiiTutorialDone()
	{
		mIsWiiTutorialPlaying = false;
		mTutorialPlayed = true;
		mbLongIntro = true;
		
		if (mbLongIntro)
		{
			PlayIntro();			
		}
	}	  
   
   /// <summary>
   /// Formats seconds as minutes:seconds and writes the text to the first child of the HUD item
   /// TimeBkg. Minutes are the whole seconds divided by 60; the seconds keep their fraction until
   /// the two-character cut below. For example, 5.25 s gives SS 6.25 and the text "6.25", which
   /// becomes "06", so the label reads "0:06".
   /// </summary>
   public void SetTimeCounter(float TimeCounter)
	{
		string Time;
		float MM = (int) TimeCounter/60;
		float SS = TimeCounter%60;
		
		// Seconds are shown rounded up, so 75.3 s shows as "1:16" and the last second still reads
		// 1 rather than 0; a 60th second carries into the minutes, so 59.5 s shows as "1:00".
		SS++;
		if (SS >= 60)
		{
			SS -= 60;
			MM++;
		}
		
		string SSMM = SS.ToString ();
		string MMM = MM.ToString ();
		
		if (MM >= 10)
		{
			MMM = MMM.Substring (0,2);
		}
		
		// The seconds text is cut, not rounded: 16.3 keeps "16", a one-digit value with a fraction
		// such as 6.25 becomes "06", and a text of one character becomes "00".
		if (SSMM.Length > 1)
		{
			if (SS >= 10)
			{
				SSMM = SSMM.Substring (0,2);
			}
			else
			{
				SSMM = "0" + SSMM.Substring (0,1);
			}
		}
		else
		{
			SSMM = "00";
		}
		
		Time = MMM + ":" + SSMM;
		
		// This is the only place the timer items are looked up, so SetTimeCounter must run once
		// before ShowandStartTimer or HideandStopTimer use mUiTimerBkg and mUiTimer; Start does
		// this.
		if (mToolbarHUD != null)
		{
			mUiTimerBkg = mToolbarHUD.FindItem("TimeBkg");
			mUiTimer = mUiTimerBkg.FindChildItemAt(0);
			
			if (mUiTimer != null)
				mUiTimer.SetText(Time);		
		}
	}

	/// <summary>
	/// Ticks the goal countdown once per frame while mStartTimer is set. The label shows the value
	/// before this frame's deltaTime is subtracted. Once the value drops below 0 it is clamped, and
	/// LostGame ends the stage and stops the timer.
	/// </summary>
	public void UpdateTimeCounter()
	{		
		// A value of 999 or more is the idle value from ResetValueOnStageChange, so nothing
		// happens.
		if (mfTimeCounterOnAnswerTrigger < 999)
		{
			if (mfTimeCounterOnAnswerTrigger < 0)
			{
				mfTimeCounterOnAnswerTrigger = 0;
				
				LostGame();
			}	
			else
			{
				SetTimeCounter(mfTimeCounterOnAnswerTrigger);
			}		
			mfTimeCounterOnAnswerTrigger -= Time.deltaTime;
		}
	} 
	
	/// <summary>
	/// Only arms the countdown; Update ticks it only after ShowandStartTimer sets mStartTimer.
	/// </summary>
	public void StartTimerCountdown()
	{
		mfTimeCounterOnAnswerTrigger = _MaxTimeToReachGoal;
	}
   
    /// <summary>
    /// Caches scene components and fills in the full timer label, then hides it. It also prepares
    /// the reward system with one entry per reward level and resets both sand dollar animations on
    /// the round end screen to their first clip.
    /// </summary>
    void Start()
    {
        AwakeCall();               
		
		AvAvatar.pToolbar.active = false;
		
		mLessonMenuUI = GameObject.Find(_LessonMenuName).GetComponent("UiLesson") as UiLesson;		
		mIdleMgr = gameObject.GetComponent("CoIdleManager") as CoIdleManager;		
		mTextureText = GameObject.Find("PfTextureText").GetComponent("TextureText") as TextureText;
		
		mRand = new System.Random();
		
		mStageEndUI = _StageEndObject.GetComponent("UiBtEndStage") as UiBtEndStage;		
		mRoundEndUI = _RoundEndObject.GetComponent("UiBtEndRound") as UiBtEndRound;
		mRoundIndicatorManager = GameObject.Find("PfRoundIndicator").GetComponent("UiRoundIndicator") as UiRoundIndicator;
		
		// Must come before HideandStopTimer, which uses the timer items that this call looks up.
		SetTimeCounter(_MaxTimeToReachGoal);
		HideandStopTimer();
		
		GameObject Sobj = GameObject.Find("PfRewardSystem") as GameObject;
	  
		if (Sobj != null)
		{
			RewardSystem inObj = Sobj.GetComponent("RewardSystem") as RewardSystem;
			if (inObj != null)
			{
				int numlevels = inObj._RewardLevelInfo.Length;													
				inObj.Initialize(numlevels);
			}
		}
		
		UiAnim2D aniBlue = mRoundEndUI.FindItem("AniSandDollarBlue") as UiAnim2D;
      if (aniBlue != null)
      {
         aniBlue.Play(0, -1, 1f);
      }
		
		UiAnim2D aniGold = mRoundEndUI.FindItem("AniSandDollarGold") as UiAnim2D;
      if (aniGold != null)
      {
         aniGold.Play(0, -1, 1f);
      }
      
    } 
    
    /// <summary>
    /// Per-frame driver for all polled state: lesson menu readiness, the pending additive layout,
    /// the automatic prompt repeat, Space to skip intro voiceover, the delayed voiceover and the
    /// goal countdown.
    /// </summary>
    public void Update()
    {
        base.Update();
        
        if (!mLessonMenuLoaded && mLessonMenuUI.GetAssetBundle() != null)
        {
           mLessonMenuLoaded = true;
        }
        
        if (mAdditiveLevelReady)
        {
         	AdditiveLevelLoaded();
        }
        
        // Prompt repeat: PlayQuestion resets the clock to 0. The clock grows only while no prompt
        // plays, no answer is taken and the stage is not lost. Once it passes
        // _DelayForQuestionVORepeat (10 s by default) the prompt plays again, and a negative clock
        // stays frozen.
        if (!IsQuestionPlaying() && !mAnsReached && !mLostGame)
        {
	        if (mTimeSinceQuestionVOPlayed > _DelayForQuestionVORepeat)
	        {
   	     	PlayQuestion();
   	     }
   	     else if (mTimeSinceQuestionVOPlayed >= 0)
   	     {
   	     	mTimeSinceQuestionVOPlayed += Time.deltaTime;
   	     }
        }
        
        SnIChannel voiceoverChannel = SnChannel.FindChannel("VO_Pool", "VOChannel");
        
        if (Input.GetKeyDown(KeyCode.Space) && mbLongIntro && !mIsWiiTutorialPlaying)	
		  {
		     SnChannel.StopPool("VO_Pool");
		  }
		  
		  // A voiceover queued by SetVOToPlayAFterSFX plays once its wait runs out, which leaves
		  // room for the sound effect started just before it.
		  if (mWaitForVOPlay)
		  {
	  	    mWaitForVOTime -= Time.deltaTime;

		    if (mWaitForVOTime < 0)
			 {
		       mWaitForVOTime = 0;
		       mWaitForVOPlay = false;
		       PlayVOAfterSFX();
		    }		
		  }
		  
		  if (mStartTimer) 
		  {
				UpdateTimeCounter();
		  }
       
    }     
    
    //
    //  Lesson Menu setup methods
    //
    public void LessonMenuDone()
    {
        // First step after the lesson menu: it enables the base level, caches the speaker button
        // and display area from the HUD, starts the activity log line and loads the first layout.
        // Pause stays disabled until DisplayQuestion reaches the tutorial-played path, and the
        // sand dollar results of the last round are cleared here.
        UiPauseMenu.pDisablePause = true;
        base.OnLevelReady();
        
        mSpeakerButton = mToolbarHUD.FindItem("Speaker") as UiAnim2D;
        mDisplayAreaText = mToolbarHUD.FindItem("TxtQuestion") as UiText;
        mDisplayAreaImage = mToolbarHUD.FindItem("DisplayImage") as UiItem;

        mStarting = true;
        LogActivityEnter();
        ActivateLevelGroup(true);    
		
		mAwardBlueSandDollar = false;
		mAwardGoldSandDollar = false;
		mCurrentNumBlueSandDollars = 0;
		mCurrentNumGoldSandDollars = 0;
    } 
    
    /// <summary>
    /// Runs once the first layout is in place: it starts the content load chain and zeroes the
    /// round totals, then shows HUD score children 0 and 3 and hides child 1. UpdateScoreHUD writes
    /// the score into child 2 and the gold target into child 3.
    /// </summary>
    public void ContinueLessonMenuDone()
    {
        SetUpContent();
        SetValueOnGameStart();
        
        UiItem scoreBkg = mToolbarHUD.FindItem("ScoreBkg");
        scoreBkg.FindChildItemAt(0).SetVisibility(true);
        scoreBkg.FindChildItemAt(1).SetVisibility(false);
        scoreBkg.FindChildItemAt(3).SetVisibility(true);
    }
    
    /// <summary>
    /// Starts a comma-separated log line from the lesson data; GameOver later appends the gold
    /// earned.
    /// </summary>
    void LogActivityEnter()
    {
       mLogData = "";
      
       mLogData += CmLessonData.pSubject + ",";
       mLogData += CmLessonData.pPacket + ",";
       mLogData += CmLessonData.pContentLevel + ",";
       mLogData += CmLessonData.pGamePlayLevel + ",";
       mLogData += CmLessonData.pLessonDisplayName + ",";
       mLogData += CmLessonData.pLessonID + ",";
    }
    
    /// <summary>
    /// Loads the layout for the next stage. The group array comes from the gameplay level, with
    /// easy for any value other than 1 or 2. The previous layout is destroyed first, then every
    /// _NumStagesForLayoutReload-th question draws a new name while the others reload the current
    /// one. The load finishes in a later frame, so the flag set at the end lets Update call
    /// AdditiveLevelLoaded, and bFirstTimeLevelLoad decides which setup path follows.
    /// </summary>
    void ActivateLevelGroup(bool bFirstTimeLevelLoad)
    {
        mCurrentLevelGroupNames = _EasyLevelGroupNames;
        if (CmLessonData.pGamePlayLevel == 0)
        {
           mCurrentLevelGroupNames = _EasyLevelGroupNames;
        }
        else if (CmLessonData.pGamePlayLevel == 1)
        {
           mCurrentLevelGroupNames = _MediumLevelGroupNames;        
        }
        else if (CmLessonData.pGamePlayLevel == 2)
        {
           mCurrentLevelGroupNames = _HardLevelGroupNames;        
        }
        
        // Keeps the modulo below from dividing by zero.
        if (_NumStagesForLayoutReload <= 0)
        {
        	_NumStagesForLayoutReload = 1;
        }
      			
		DestroyAndUnloadAnswerGroup();

        // With the default of 4, questions 0, 4 and 8 get a freshly drawn layout and the others
        // reuse mAdditiveLevelName.
        if (mCurrentQuestionNum % _NumStagesForLayoutReload == 0)
        {
        	bool bDone = false;
        	int nIndex = 0;
        	int nMax = 5;
        	int nLoops = 0;
        	
        	// Draws until the name differs from the current one but gives up after six draws, so a
        	// group with a single name still ends up with that name.
        	while (!bDone)
        	{
	        	nIndex = UnityEngine.Random.Range(0, mCurrentLevelGroupNames.Length);
        		if (mAdditiveLevelName != mCurrentLevelGroupNames[nIndex])
        		{
        			bDone = true;
        		}
        		
        		nLoops ++;
        		if (nLoops > nMax)
        		{
        			break;	
        		}
        	}

        	if (_NumStagesForLayoutReload <= 0)
		     {
		     	_NumStagesForLayoutReload = 1;
		     }
		     
		     
		     if (_TestLevelGroupName == null || _TestLevelGroupName == "")
		     {
		     	mAdditiveLevelName = mCurrentLevelGroupNames[nIndex];
		     }
		     else
		     {
		     	mAdditiveLevelName = _TestLevelGroupName;
			  }

	     }
        
        Debug.Log("mAdditiveLevelName: " + mAdditiveLevelName);
        Application.LoadLevelAdditive(mAdditiveLevelName);
        mAdditiveLevelReady = true;
        
        mbFirstTimeLevelLoad = bFirstTimeLevelLoad;
    }
    
    /// <summary>
    /// Polled by Update each frame; it returns until the layout's root object, named after the
    /// scene, exists. It then clears the poll flag, places the ball and resets the stage values.
    /// Finally it continues either the first-stage content load or the next-stage setup.
    /// </summary>
    public void AdditiveLevelLoaded()
    {
        mCurrentAnswerGroup = GameObject.Find(mAdditiveLevelName);
        
        if (mCurrentAnswerGroup == null)
        {
           Debug.Log("BtRollerSquash game additive level still loading: " + mAdditiveLevelName);   
           return;
        }
        
        mAdditiveLevelReady = false;                        
        CheckGroupForBallStartMarker();
        
        ResetValueOnStageChange();
        
        if (mbFirstTimeLevelLoad)
        {
        	ContinueLessonMenuDone();
        }
        else
        {
          ContinueSetupNewStage();			
        }
    }    
   
   /// <summary>
   /// Activates the loaded layout and moves the ball to the layout's own start marker, or to
   /// _StartMarker when the layout has none. With neither marker it returns before SetUpNoAnswers,
   /// leaving the answer items untouched.
   /// </summary>
   private void CheckGroupForBallStartMarker()
   {
		mCurrentAnswerGroup.SetActiveRecursively(true);
		
   		Transform marker = mCurrentAnswerGroup.transform.Find("PfMarker_BallStart");
   		if (marker == null)
   		{
   			marker = _StartMarker;
   		}
   		
   		if (marker == null)
   		{
   			return;
   		}
   		
   		GameObject markerObject = marker.gameObject;
   		if (markerObject == null)
   		{
   			return;
   		}
   		
   		MoveBallToMarker(markerObject);
		
		SetUpNoAnswers();
   }
    
    /// <summary>
    /// Fills default lesson data when the lesson menu set none and fixes the round length at 10 in
    /// both cases. It then either builds the content at once or loads the asset bundle first. A
    /// bundle name of the text "null" means no bundle; otherwise AssetBundleReady continues the
    /// chain when the bundle arrives.
    /// </summary>
    private void SetUpContent()
    {
       mCurrentQuestionNum = 0;

       if (!CmLessonData.pSetByLessonMenu)
       {      
	       CmLessonData.pContentFile = "TbBtCaptures.xml";
	       CmLessonData.pContentTableName = "tnLessonsMultiplyL1";
	       CmLessonData.pAssetBundleName = "LessonsMultiply.unity3d";
	       CmLessonData.pMinQuestionsPerRound = 10;
	       mMinNumQuestionsPerRound = 10;
	    }
	    else
	    {
	    	CmLessonData.pMinQuestionsPerRound = 10;
	    	mMinNumQuestionsPerRound = 10;
	    }
	    	
       if (CmLessonData.pAssetBundleName == "null")
       {
         mAssets = null;
         InitializeContent();
       }
       else
       {
         string assetURL = "RS_CONTENT/Assets/" + CmLessonData.pAssetBundleName;
         Debug.Log("THE URL IS " + assetURL);
         mBundleURL = assetURL;
         RsResourceManager.Load(assetURL,  new RsResourceEventHandler(AssetBundleReady));
       }
    }

    /// <summary>
    /// Resource callback: only the COMPLETE event carries the bundle and other events are ignored,
    /// so a load that never completes never reaches InitializeContent.
    /// </summary>
    public void AssetBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inFile)
    {
       if (inEvent == RsResourceLoadEvent.COMPLETE)
       {
         mAssets = (RsBundle)inFile;        
         InitializeContent();
       }
    }

    /// <summary>
    /// Creates a fresh content interface and sizes the round indicator from it. InitCM receives
    /// this object and the method name InitialContentReady as text, so renaming that method means
    /// changing this string too. The remaining lookups repeat those made in Start.
    /// </summary>
    protected virtual void InitializeContent()
    {
       mCM = null;
       mCM = new CmInterface();
       mCM.InitCM(gameObject, "InitialContentReady");
       
       mRoundIndicatorManager = GameObject.Find("PfRoundIndicator").GetComponent("UiRoundIndicator") as UiRoundIndicator;
       mRoundIndicatorManager.SetNumRounds(mCM.GetMinQuestionsPerRound());
       mRoundIndicatorManager.Initialize();
       
       AvAvatar.pToolbar.active = false;
       
       mLessonMenuUI = GameObject.Find(_LessonMenuName).GetComponent("UiLesson") as UiLesson;		
		 mIdleMgr = gameObject.GetComponent("CoIdleManager") as CoIdleManager;		
		 mTextureText = GameObject.Find("PfTextureText").GetComponent("TextureText") as TextureText;
		
		 mRand = null;
		 mRand = new System.Random();
		
		 mStageEndUI = _StageEndObject.GetComponent("UiBtEndStage") as UiBtEndStage;		
		 mRoundEndUI = _RoundEndObject.GetComponent("UiBtEndRound") as UiBtEndRound;
    }
    
    /// <summary>
    /// Second link of the content chain: it takes the round length from the content interface,
    /// overriding the 10 set earlier, begins the round and requests the content file with
    /// LoadContentFileReady named as its callback.
    /// </summary>
    protected virtual void InitialContentReady()
    {     
       mMinNumQuestionsPerRound = mCM.GetMinQuestionsPerRound();
       mCM.BeginRound();       
       LoadContent();
    }
    
    protected virtual void LoadContent()
    {
       mCM.LoadContentFile("LoadContentFileReady");
    }

    protected virtual void LoadContentFileReady()
    {
       ReadContent();
    }
    
    /// <summary>
    /// Requests one multiple-choice set for the round using the "128x128" layout and the "Host"
    /// character, the same keys later used for image and audio lookups. SetUpAnswers reads four
    /// answers per question from this set. The first question is then shown.
    /// </summary>
    protected virtual void ReadContent() 
 	{
  		// hardcoded layout types to use.
  		string[] hardCodeLayouts = new string[1];
  		hardCodeLayouts[0] = "128x128";
  		
  		string[] hardCodeChars = new string[1];
  		hardCodeChars[0] = "Host";
  		
  		Dictionary<string, object> inParamsDict;
  		inParamsDict = new Dictionary<string, object>();
  	
  		inParamsDict.Add("NumDistract", 3);
  		
  		mContent = mCM.GetContent<CmMCContent>(mMinNumQuestionsPerRound, true, "MCContentTraditional", hardCodeChars, hardCodeLayouts, inParamsDict);

  		DisplayQuestion();
	}

	/// <summary>
	/// Shows question mCurrentQuestionNum: display area, answers, progress meter and music. On the
	/// first question it also hides the lesson menu, enables the toolbar and runs the tutorial or
	/// the intro. On later questions it plays the stage prompt, whose end starts the question
	/// prompt through OnSnEvent.
	/// </summary>
	private	void DisplayQuestion()
	{
		mRK = mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pRK;
				
		SetUpDisplayArea();
		SetUpAnswers();

		// Show HUD game progress meter
		mRoundIndicatorManager.SetInProgress(mCurrentQuestionNum);
		mRoundIndicatorManager._Visible = true;

		DisbleBonusItem();
		
		if (_BkgMusicFromStartup != null)
		{
			SnIChannel bkgChannel = SnChannel.Play(_BkgMusicFromStartup, "Music_Pool", true);
			bkgChannel.pAudioSource.loop = true;
		}
		
		if (mStarting)
		{
			mStarting = false;
			
			// turn off load menu after it has done its job
			mLessonMenuUI.HideLoadMenu();
            mLessonMenuUI.enabled = false;
            
            AvAvatar.pToolbar.active = true;
            mToolbarHUD.SendMessage("DisableUIElement", true, SendMessageOptions.DontRequireReceiver);
            
            mSpeakerButton.Disable();
            
            mbLongIntro = true;
            
            //
            //Show tutorial before splash image and long intro
            //
            if (!mTutorialPlayed)
            {
            	// Tutorial path: the tutorial dialog is given this object, and the intro then
            	// waits for OnWiiTutorialDone.
            	mIsWiiTutorialPlaying = true;
            	_TutorialDB.active = true;
            	UiTutorialDB myTutorialDB = _TutorialDB.GetComponent("UiTutorialDB") as UiTutorialDB;
            	myTutorialDB.PlayTutorial (TutorialType.GeneralNavigation, gameObject);
            }
            
            // Pause is re-enabled only on this path; LessonMenuDone disabled it.
            if (mTutorialPlayed)
            {            
	          	UiPauseMenu.pDisablePause = false;
	         	
	         	if(mbLongIntro)
	         	{
	         		PlayIntro();			
	         	}
         	}
         	
			UiBtToolbar myUi = _HUDObject.GetComponent("UiBtToolbar") as UiBtToolbar;
			myUi._Visible = true;
		}
		else
		{
			// Play warm-up stage dialoge/sfx
			PlayStagePrompt();
			
			mStageEndUI.enabled = false;
		}
	}	

	/// <summary>
	/// Fills the HUD display area for the current question. The text pieces are joined with spaces,
	/// the "128x128" image comes from the bundle, and the host prompt clips and one random negative
	/// feedback clip are loaded. Missing pieces leave their part hidden. Clips missing from the
	/// bundle stay null in mQuestionPromptVOs and are logged.
	/// </summary>
	private	void SetUpDisplayArea()
	{
      mDisplayAreaText.SetText("");
      mDisplayAreaText.SetVisibility(false);
      
      mDisplayAreaImage.SetVisibility(false);
      mDisplayAreaText.SetVisibility(false);

 		if(mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText != null && mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText.Count != 0)
		{
		   mDisplayAreaText.SetVisibility(true);
		   
			string tempString = mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText[0];
			
			for(int j=1; j < mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText.Count; j++) 
			{
				tempString += " " + mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText[j];
			}
			
			string tempStringFormated = FormatQuestionString(tempString);
		   mDisplayAreaText.SetText(tempStringFormated);
		}
		
      mDisplayAreaImage.SetVisibility(false);
      
 		if(mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pImage != null && mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pImage.Count != 0 && mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pImage.ContainsKey("128x128"))
		{
			string url = mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pImage["128x128"];
			
			Texture imageGood = (mAssets != null) ? (Texture)mAssets.Load(url) : null;
			Debug.Log("ADDING THE TEXTURE TO THE DISPLAY AREA " + mCurrentQuestionNum + " - " + url + " - " + imageGood);
			
			mDisplayAreaImage.SetTexture(imageGood);
         mDisplayAreaImage.SetVisibility(true);
		}
		

        // One clip per prompt entry, played in sequence by PlayQuestion; OnSnEvent treats the end
        // of any of them as the prompt finishing.
        List<string> hostPromptVOs = mContent.pQuestionList[mCurrentQuestionNum].pPrompt.pAudio["Host"];
        mQuestionPromptVOs = null;
        mQuestionPromptVOs = new AudioClip[hostPromptVOs.Count];
        for (int k = 0; k < hostPromptVOs.Count; k++)
        {
             mQuestionPromptVOs[k] = (mAssets != null) ? (AudioClip)mAssets.Load(hostPromptVOs[k]) : null;
             if (mQuestionPromptVOs[k] == null)
             {
	             Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
	             Debug.LogError("!*!*!*!*!*!QuestionPromptVOs " + hostPromptVOs[k] + " not in bundle " + CmLessonData.pAssetBundleName + "!*!*!*!*!*!");
	             Debug.LogError("!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*!*");
			 }
        }
		
      mNegativePromptVO = null;
      // Picks a random feedback set, then a random clip from its "Host" list; with no sets or no
      // "Host" key the clip stays null.
      if (mContent.pQuestionList[mCurrentQuestionNum].pPrompt.pNegFeedback.Length > 0)      
      {
         int nIndex = mRand.Next(0, mContent.pQuestionList[mCurrentQuestionNum].pPrompt.pNegFeedback.Length);
         if (mContent.pQuestionList[mCurrentQuestionNum].pPrompt.pNegFeedback[nIndex].ContainsKey("Host"))
            {
               List<string> negFeedbacks = mContent.pQuestionList[mCurrentQuestionNum].pPrompt.pNegFeedback[nIndex]["Host"];
               nIndex = mRand.Next(0, negFeedbacks.Count);
               mNegativePromptVO = (mAssets != null) ? (AudioClip)mAssets.Load(negFeedbacks[nIndex]) : null;
            }
     } 	
	}
	
	/// <summary>
	/// Wakes the layout's enemies, named under PunkPunks with the loop number appended after a 0,
	/// so lcv 3 gives a name ending in 03. The search stops at the first missing name or after 29.
	/// Each enemy starts its idle loop at a random point within the clip, so the enemies do not
	/// animate in step, and is then revived.
	/// </summary>
	private void SetUpEnemyParams()
	{
		bool bDone = false;
		for(int lcv = 1, last = 30; (!bDone && lcv < last); lcv++)
		{
			string pName = "";
			if (_GameModuleName == "BubbleTrouble")
			{
			  pName = mCurrentAnswerGroup.name + "/PunkPunks/PfWaterPunkBubbleTrouble0" + lcv; 
			}
			else
			{
			  pName = mCurrentAnswerGroup.name + "/PunkPunks/PfPunkNormalRubbleTrouble0" + lcv;
			}
			
			Debug.Log("------------------------------ enmy object name : " + pName);
			GameObject pObj = GameObject.Find(pName);
			if( pObj == null )
			{
				bDone = true;
			}
			else
			{
				pObj.SetActiveRecursively(true);
				
				EnEnemy inPoint = pObj.GetComponent("EnEnemy") as EnEnemy;
				
				float sTime = UnityEngine.Random.Range (0f, (float)inPoint._StateSettings._Idle._Anim.Length);							
				inPoint.PlayAnim(inPoint._StateSettings._Idle._Anim, sTime, (float)inPoint._StateSettings._Idle._Anim.Length, WrapMode.Loop, 1f);				
				
				inPoint.Revive();
			}
		}
	}
	
	/// <summary>
	/// Clears per-question visuals: it destroys particles, resets and deactivates each active
	/// answer object, and removes the display area texture. It relies on mAnswerItemList having
	/// been built by SetUpAnswers.
	/// </summary>
	public void	DestroyAnswerTextures()
	{
		DestroyParticles();
		
		Debug.Log("DESTRYING THE ANSWER TEXTURES");
		foreach (GameObject ansItem in mAnswerItemList)
		{
			if (ansItem != null && ansItem.active)
			{
				Debug.Log("DESTROYING THE TEXTURES");
				ansItem.SendMessage("ResetTexture");
				ansItem.active = false;
			}
		}
				
		if (mDisplayAreaImage != null)
		{
			Texture destroyTexture = mDisplayAreaImage.GetTexture();
			if (destroyTexture != null)
			{
				Debug.Log("REMOVING THE TEXURE FROM THE DISPLAY AREA");
				mDisplayAreaImage.SetTexture(null);
			}
		}
	}
	
	/// <summary>
	/// Before any content exists, covers each of the four answer objects with _VOItemTexture and a
	/// blank text render so that no old answer text shows. The objects are named _AnswerItemName1
	/// to _AnswerItemName4 under Answers.
	/// </summary>
	private void SetUpNoAnswers()
	{
		string name = "";
			
		for (int i = 0; i < 4; i++)
		{
			name = mCurrentAnswerGroup.name + "/Answers/" + _AnswerItemName + (i+1);
			GameObject objOrig = GameObject.Find(name);
			
			
			if (_VOItemTexture != null && objOrig != null)
			{
				UtUtilities.SetObjectTexture(objOrig, 0, _VOItemTexture);
				mTextureText.SetTarget(objOrig, 0, 128, 128, TextureFormat.ARGB32);
  				mTextureText.WriteText(" ");
			}
		}
	}
	
	/// <summary>
	/// Binds the four answer objects to the current question's answers in order: answer i sets
	/// correctness and RK on object i+1. Each face is then drawn from image, text or placeholder
	/// through the shared TextureText target. A proximity VO is attached while no answer has been
	/// taken, and an answer with only a VO shows _VOItemTexture.
	/// </summary>
	private void SetUpAnswers()
	{
		
		//hide bubble clam
		string clamName = mCurrentAnswerGroup.name + "/PfBubbleClam/";
		string partName = clamName +  "/PfPrtSeaBubbles";		
		GameObject partOrig = GameObject.Find(partName);
		if (partOrig != null)
		{
			partOrig.active = false;
		}
		
		
		
		if(mAnswerItemList != null)
		{
		   mAnswerItemList.Clear();
		}
		else
		{
		   mAnswerItemList = new List<GameObject>();
		}
		
		for (int i = 0; i < 4; i++)
		{
			string name = mCurrentAnswerGroup.name + "/Answers/" + _AnswerItemName + (i+1);
			string answerPartName = name +  "/PfPrtSeaBubbles";
			
			GameObject answerPartOrig = GameObject.Find(answerPartName);
			if (answerPartOrig != null)
			{
 				answerPartOrig.active = true;
			}
			
			GameObject objOrig = GameObject.Find(name);
			mAnswerItemList.Add(objOrig);
			
			BtAnswerItem ansObj = objOrig.GetComponent("BtAnswerItem") as BtAnswerItem;
  			
  			ansObj.mGame = this;
  			ansObj.pIsRenderTexture = false;
  			ansObj.mbIsCorrectAnswer = mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pbCorrect;
   		ansObj.mCmRK = mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pRK;
  			  			
  			gameObject.SetActiveRecursively(true);

  			mTextureText.SetTarget(objOrig, 0, 128, 128, TextureFormat.ARGB32);

  			// A screen wider than 3:2, such as 1920x1080 at 1.78, shifts the text; 1024x768 at
  			// 1.33 keeps the default offset.
  			if ((float) Screen.width/ (float) Screen.height > 1.5f)  //16:9
  			{
  				mTextureText.SetOffset (10, -5);
  			}

   			mTextureText.SetFontColor(Color.black);

			bool bTextureOk = false;

			if (mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pImage != null)      
         {
				if ((mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pImage).ContainsKey("128x128"))
				{		
			         string url = mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pImage["128x128"];
			         Texture imageGood = (mAssets != null) ? (Texture)mAssets.Load(url) : null;
			         // An image missing from the bundle, or any image when there is no bundle, is
			         // replaced by its URL drawn as text.
			         if (imageGood == null)
			         {
						mTextureText.WriteText(url);
  						ansObj.pIsRenderTexture = true;
			         }
			         
  		        		UtUtilities.SetObjectTexture(objOrig, 0, imageGood);
			        
			         bTextureOk = true;
  		     	}
  		     	else
  		     	{
  		     		string text = "Empty Image\nID: " + mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pID;
			       mTextureText.WriteText(text);
  					ansObj.pIsRenderTexture = true;  					  		     		
  		     	}
            }

			// Text is written after any image, so an answer with both ends up showing its text
			// render.
			if (mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pText != null)
			{
				if (mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pText.Count > 0)	
				{
					string tempString = mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pText[0];
					
					for(int j=1; j < mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pText.Count; j++) 
					{
						tempString += " " + mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pText[j];
	
					}	
					
					string tempString1 = FormatAnswerItemString (tempString);
					
		  			mTextureText.WriteText(tempString1);	
		  			ansObj.pIsRenderTexture = true;		
		  			
		  			bTextureOk = true;
	  			}
	  			else
	  			{
  		     		string text = "Empty Text\nID: " + mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pID;
			       mTextureText.WriteText(text);
  					ansObj.pIsRenderTexture = true;  					  		     		
	  			}
      	}
      	
      	// Proximity VO is only set up before an answer is taken; a missing "Host" key draws a
      	// placeholder text instead.
      	if (mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pVo != null && mAnsReached == false)      
            {
            	if (mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pVo.ContainsKey("Host"))
            	{
               	List<string> VOs = mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pVo["Host"];
           	    	if (VOs.Count > 0)
           	   	{
           	   		int nStr = mRand.Next(0, VOs.Count);
           	   		
	               	ansObj.mProximityVO = null;
		              	ansObj.mProximityVO = (mAssets != null) ? (AudioClip)mAssets.Load(VOs[nStr]) : null;
		              	
		              	if (!bTextureOk)
		              	{
		              		UtUtilities.SetObjectTexture(objOrig, 0, _VOItemTexture);
		              	}
		        		}
		        	}
		       	else
		      	{
  		     			string text = "Empty VO\nID: " + mContent.pQuestionList[mCurrentQuestionNum].pAnswerList[i].pID;
			       	mTextureText.WriteText(text);
  						ansObj.pIsRenderTexture = true;  		
		      	}   		     	
        	}
		}
	}
	
    /// <summary>
    /// Handles the chosen answer: it starts and shows the goal countdown, records the result with
    /// the content interface and updates the round meter. A correct answer scores
    /// _CorrectAnsScoreFirstTry and queues a praise VO 0.5 s after the SFX. A wrong one costs one
    /// health, scores 0 and queues feedback after 0.75 s. After either, the enemies patrol, the
    /// goal becomes active and bonus items appear.
    /// </summary>
    public void ProcessAnswer(bool bAnsweredCorrectly, CmRK inCmRK, BtAnswerItem answerItem)
    {
		StartTimerCountdown();
       mIdleMgr.StartIdles();
       mAnswerItem = answerItem;
       ShowandStartTimer();
       // From here on, the prompt repeat in Update and the proximity VO setup stay off for this
       // stage.
       mAnsReached = true;

		string clamName = mCurrentAnswerGroup.name + "/PfBubbleClam/";
		string partName = clamName +  "PfPrtSeaBubbles";		
		GameObject partOrig = GameObject.Find(partName);
		if (partOrig != null)
		{
 			partOrig.active = true;
		}
      
      if (bAnsweredCorrectly)
      {
        mCM.SetResultSuccess(inCmRK);
	    mStageCounter ++;  
	    SnChannel.Play(_CorrectSFX, "SFX_Pool", true);
	   
	   mWaitForVOPlay = true;

	  		SnChannel.StopPool("Music_Pool");
	   
	   mIndex = UnityEngine.Random.Range(0, _CorrectAnswerVOs.Length);
	   
	   SetVOToPlayAFterSFX(_CorrectAnswerVOs[mIndex], 500);	

	   mCurrentAnswerGroup.BroadcastMessage("SetGoalActive", true, SendMessageOptions.DontRequireReceiver);
	   
	   mRoundIndicatorManager.SetRoundMeterStatus(mCurrentQuestionNum, RoundStatus.FINISHED);
	   
	   mCorrectAnsScore = _CorrectAnsScoreFirstTry;
	   
	   UpdateScoreHUD();
      }
      else
      {
		   mToolbarHUD.UpdateHealth (-1);
		   
		   mCorrectAnsScore = 0;	
		   
		   mRoundIndicatorManager.SetRoundMeterStatus(mCurrentQuestionNum, RoundStatus.FAILED);
		   
         mCM.SetResultFailure(inCmRK);
         
         // With no health left, the rest of the stage setup below is skipped, so enemies, goal and
         // bonus items stay as they were.
         if (mPlayerHlth <= 0)
         {
              return;
         }
         else
         {
			 SnChannel.Play(_WrongSFX, "SFX_Pool", true);
			 	
			 if (_NegetiveFeedBackVOs.Length > 0 )
			 {
			     mIndex = UnityEngine.Random.Range(0, _NegetiveFeedBackVOs.Length);

				  if (_NegetiveFeedBackVOs[mIndex] != null)
				  {
				     SetVOToPlayAFterSFX(_NegetiveFeedBackVOs[mIndex], 750);
				  }
			 }
		 }
      }
          
      if (mSpeakerButton != null) 
      {
        mSpeakerButton.Disable();
      }
	  
		SnChannel.StopPool("Music_Pool");
      
      SnIChannel bkgChannel = SnChannel.Play(_BkgMusicEnemyWake, "Music_Pool", true);
      bkgChannel.pAudioSource.loop = true;
      
      mCurrentAnswerGroup.BroadcastMessage("SetWalkSpeed", _EnemyPatrolSpeed, SendMessageOptions.DontRequireReceiver);

      // No separator is added, so any path separator must be part of _GoalItemName;
      // ResetValueOnStageChange finds the goal the same way.
      string goalName = mCurrentAnswerGroup.name + _GoalItemName;
      GameObject go = GameObject.Find(goalName) as GameObject;
      BtGoalItem gm = go.GetComponent("BtGoalItem") as BtGoalItem;
      gm.SendMessage("SetGoalActive", true, SendMessageOptions.DontRequireReceiver);
      gm.mGame = this;
      
      HideContentAnswer();
      EnableBonusItem();
    }
    
    /// <summary>
    /// Plays the alert and passes the count on, then ends the stage through LostGame when the count
    /// reaches 0.
    /// </summary>
    public override void OnHealthUpdate (int hcount)
    {
    	SnChannel.Play(_PunkAlertSFX, "SFX_Pool", true);
		base.OnHealthUpdate (hcount);
		
		mPlayerHlth = hcount;
		
		if (mPlayerHlth <= 0)
		{
			LostGame();
		}
	}
	
	/// <summary>
	/// Bonus pickup: EnableBonusItem points each shown collectible's ObCollect at this object. The
	/// ball enters squash mode and turns invincible until OnStageComplete or LostGame clears both.
	/// </summary>
	public void Collect(GameObject collectItem)
	{
		mIdleMgr.ResetIdles();

		if (mBall != null)
		{
			((BtRollerSquashBall)mBall).StopFlashing();
			((BtRollerSquashBall)mBall).StopSqashSparkEffect();
			((BtRollerSquashBall)mBall).mSquashMode = true;
			((BtRollerSquashBall)mBall).pInvincible = true;
			
		}
	}
	
	/// <summary>
	/// Starts the intro tutorial table. If it fails to start, the stage prompt plays right away so
	/// the stage still proceeds; on success, OnTutorialDone plays the prompt later.
	/// </summary>
	public void PlayIntro()
	{
		Debug.Log("PLAYING THE INTRO");
		
		if (!TutorialManager.StartTutorial(_TutorialXML, _TutorialTableName, false, 2, gameObject))
		{
	    	Debug.LogError("Tutorial start failed.");
   		 	PlayStagePrompt();
		}
		mbLongIntro = false;
	}
	
	private void OnTutorialDone(string tutorialID)
	{
		mbLongIntro = false;
		PlayStagePrompt();
	}
	
	  
  /// <summary>
  /// Sound event hook for clips played with this object as target. The end of any question prompt
  /// clip re-enables the speaker and, the first time in a stage, enables the HUD and calls
  /// OnStartGame. A help clip that ends or is stopped advances the help index, and the end of the
  /// current stage dialogue starts the question prompt.
  /// </summary>
  private void OnSnEvent(SnEvent sndEvent)
  {
    bool bLastQuestionVOPlayed = mQuestionPromptVOs != null && sndEvent.mClip == mQuestionPromptVOs[mQuestionPromptVOs.Length - 1] && sndEvent.mType == SnEventType.END;
    bool isQuestionPlaying = sndEvent.mType == SnEventType.END && IsAudioClipInArray(sndEvent.mClip, mQuestionPromptVOs);

    if (bLastQuestionVOPlayed || isQuestionPlaying)
    {
        mSpeakerButton.Stop();
        mSpeakerButton.SetInteractive (true);
    }
    
    if (!mAllIntroVOPlayed)
    {
      if (bLastQuestionVOPlayed || isQuestionPlaying)   
     	{	    
     	  mToolbarHUD.SendMessage("DisableUIElement", false, SendMessageOptions.DontRequireReceiver);
          mAllIntroVOPlayed = true;
          OnStartGame();
		}  
     }
	 
	 if (sndEvent.mType == SnEventType.END || sndEvent.mType == SnEventType.STOP)
	 {
	    // Only the current help clip advances the index; with three clips it goes 0, 1, 2, then
	    // back to 0.
	    if (sndEvent.mClip == _HardHelpVOs[mHardHelpNo])
	    {
	       mHardHelpNo++;
	       
	       if (mHardHelpNo >= _HardHelpVOs.Length)
	       {
	          mHardHelpNo = 0;
	       }
	    }
	    else if (mCurrentQuestionNum < _StageDialogueVOs.Length &&
	             sndEvent.mClip == _StageDialogueVOs[mCurrentQuestionNum])
	    {
	       mSpeakerButton.Enable();
	       PlayQuestion();
	    }
	 }
	
	if (sndEvent.mType == SnEventType.PLAY)
	{
		if((sndEvent.mClip == _QuesitonCompleteVO) || (sndEvent.mClip == _LoseStageVO))
		{
			Debug.Log("---------------------------------------------- Stage end from Question Complete");
		}
	}
	
  }
    
  /// <summary>
  /// Linear search by reference; a null array counts as not found.
  /// </summary>
  private bool IsAudioClipInArray(AudioClip inClip, AudioClip[] inArray)
  {
    if (inArray == null)
    {
      return false;
    }
    
    for(int lcv = 0; lcv < inArray.Length; lcv++)
    {
       if (inArray[lcv] == inClip)
       {
          return true;
       }
    }
    return false;
  }
  
  //
  // Format methods to handle limited space on display areas
  //
  private string FormatQuestionString(string inStr)
  {
     // Picks the display area font by length and returns the text unchanged. Up to 6 characters
     // uses font 0, up to 8 font 1, up to 23 font 3, up to 26 font 4, up to 30 font 5, and
     // anything longer font 6. For example, "7 x 8 = ?" has 9 characters, so it gets font 3.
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
      else if (inStr.Length <= 30)
      {
       mDisplayAreaText.GetSkin().font = _AnswerItemFonts[5];     
     }
     else
     {
       mDisplayAreaText.GetSkin().font = _AnswerItemFonts[6];     
     }
     	
     return inStr;
  }

  /// <summary>
  /// Wraps long answer text and finds the first font whose render is under 115 in both width and
  /// height, leaving that font set on mTextureText for the WriteText that follows. Text over 20
  /// characters wraps at 12, 13 to 20 characters wraps at 8, and shorter text stays on one line. If
  /// nothing fits, the last font tried stays set and an error is logged.
  /// </summary>
  private string FormatAnswerItemString(string inStr)
  {
     int maxAnswerItemSize = 115;
     
     string strFormatted;
     if (inStr.Length > 20)
     {
       strFormatted = UtStringUtil.Wordwrap(inStr, 12);
     }
     else if (inStr.Length > 12)
     {
       strFormatted = UtStringUtil.Wordwrap(inStr, 8);
     }
     else
     {
       strFormatted = inStr;
     }
     
     bool bSetupDone = false;

     for (int i = 0; i < _AnswerItemFonts.Length; i++)
     {
       mTextureText.SetFont(_AnswerItemFonts[i]);
       Rect rect = mTextureText.GetScreenRect(strFormatted);
       if(rect.width < maxAnswerItemSize && rect.height < maxAnswerItemSize)
       {
          Debug.Log("Text rect found for " + inStr + " = " + i + " = " + rect);
          bSetupDone = true;
          break;
       }
     }
     
     if (!bSetupDone)
     {
        Debug.LogError("Font not found for text " + strFormatted);
     }
     
     return strFormatted;
  }
  
  private void DebugLogContent()
  {
	 string output = "<!><!><!><!><!><!><!><!><!><!><!><!><!><!><!><!> ";
     for (int i = 0; i < mContent.pQuestionList.Length; i++)
     {
     	//Question Prompt Data
		if (mContent.pQuestionList[i].pPrompt.pAudio != null)
		{
			foreach (KeyValuePair<string, CmStringList> entries in mContent.pQuestionList[i].pPrompt.pAudio)
			{
				foreach (string data in entries.Value)
				{
				}
			}	
		}
		
		//Question Display Area Data
		if (mContent.pQuestionList[i].pDisplayArea.pText != null)
		{
			string strText = "";
			int cnt = 0;
			foreach (string data in mContent.pQuestionList[i].pDisplayArea.pText)
			{
				if (cnt > 0)
					strText += " ";
				
				cnt ++;
				strText += data;
			}	
		}
		
		if (mContent.pQuestionList[i].pDisplayArea.pImage != null)
		{
			string url = mContent.pQuestionList[i].pDisplayArea.pImage["128x128"];
		}
		
		if (mContent.pQuestionList[i].pDisplayArea.pVo != null)
		{
			foreach (KeyValuePair<string, CmStringList> entries in mContent.pQuestionList[i].pDisplayArea.pVo)
			{
				foreach (string data in entries.Value)
				{
				}
			}	
		}
		
		for (int j = 0; j < 4; j++)
		{
			if (mContent.pQuestionList[i].pAnswerList[j].pText != null)
			{
				string strText = "";
				int cnt = 0;
				foreach (string data in mContent.pQuestionList[i].pAnswerList[j].pText)
				{
					if (cnt > 0)
						strText += " ";
					
					cnt ++;
					strText += data;
				}	
			}
			
			if (mContent.pQuestionList[i].pAnswerList[j].pImage != null)
			{
				string url = mContent.pQuestionList[i].pAnswerList[j].pImage["128x128"];
			}
			
			if (mContent.pQuestionList[i].pAnswerList[j].pVo != null)
			{
				foreach (KeyValuePair<string, CmStringList> entries in mContent.pQuestionList[i].pAnswerList[j].pVo)
				{
					foreach (string data in entries.Value)
					{
					}
				}	
			}
		}
     }
  }

  /// <summary>
  /// False until a prompt has been played at least once, since only PlayQuestion sets the channel.
  /// </summary>
  public bool IsQuestionPlaying()
  {
    if (mQuestionPromptVOs == null || mQuestionVOSnChannelInterface == null)
    {
      return false;
    }
    else
    {
      return mQuestionVOSnChannelInterface.pIsPlaying;
    }
  }
  
  /// <summary>
  /// Plays all prompt clips on VO_Pool with this object as event target, so OnSnEvent sees each one
  /// end; the speaker animates and stays non-interactive until then. The repeat clock is reset even
  /// when there are no prompts, so Update retries every _DelayForQuestionVORepeat seconds.
  /// </summary>
  public void PlayQuestion()
  {
     SnIChannel voiceoverChannel = SnChannel.FindChannel("VO_Pool", "VOChannel");
     
     if (mQuestionPromptVOs != null)
     {
        mSpeakerButton.Play(0, 999999, 2.0f);
        mSpeakerButton.SetInteractive (false);
        
        mQuestionVOSnChannelInterface = SnChannel.Play(mQuestionPromptVOs, "VO_Pool", 30, false, gameObject);
     }

		mTimeSinceQuestionVOPlayed = 0;
  }
  
  /// <summary>
  /// Plays the current help clip; OnSnEvent moves to the next one when it finishes or is stopped,
  /// so repeated help cycles through the list.
  /// </summary>
  public override void OnHelp()
  {
     base.OnHelp();
     SnIChannel voiceoverChannel = SnChannel.FindChannel("VO_Pool", "VOChannel");
	
	  Debug.Log("Hard VO NO:: " + mHardHelpNo + " ::Name:: " + _HardHelpVOs[mHardHelpNo].name);
	  	
     SnChannel.Play(_HardHelpVOs[mHardHelpNo], "VO_Pool", -3, false, gameObject);
  }

	/// <summary>
	/// Once an answer is taken, turns off each answer's bubbles and tells each answer object to
	/// hide its content.
	/// </summary>
	private void HideContentAnswer()
	{
		for (int i = 0; i < 4; i++)
		{
			string name = mCurrentAnswerGroup.name + "/Answers/" + _AnswerItemName + (i+1);
			
			string partName = name +  "/PfPrtSeaBubbles";		
			GameObject partOrig = GameObject.Find(partName);
			if (partOrig != null)
			{
 				partOrig.active = false;
			}
			
			GameObject go = GameObject.Find(name) as GameObject;
			if (go != null)
			{
		      go.BroadcastMessage("HideContentAnswer", SendMessageOptions.DontRequireReceiver);
		    }
		}
	}
	
	/// <summary>
	/// Looks up ten collectible slots in the layout and hides them all. Slots 1 to 9 use
	/// _CollectibleItemName0 plus the number and slot 10 uses _CollectibleItemName plus 10, so one-
	/// and two-digit names can be built differently. Every slot must exist, and
	/// mCurrentCollectibles must hold at least ten.
	/// </summary>
	private void DisbleBonusItem()
	{
		string Bonus = null;
	    for (int i = 0; i < 10; i++)
	    {
			if((i+1) < 10)
			{
				Bonus = mCurrentAnswerGroup.name + "/Collectibles/" + _CollectibleItemName0 + (i+1);
			}
			else
			{
				Bonus = mCurrentAnswerGroup.name + "/Collectibles/" + _CollectibleItemName + (i+1);
			}

		    GameObject GoFish = GameObject.Find(Bonus) as GameObject;
		    mCurrentCollectibles[i] = GoFish;
		    mCurrentCollectibles[i].SetActiveRecursively(false);    	
	    }
	}

	/// <summary>
	/// Shows two random bonus items after an answer. Next(0, 9) returns 0 to 8, so only slots 1 to
	/// 9 can appear, and the same slot may be drawn twice, leaving one item visible. Empty slots
	/// are skipped, and each shown item reports pickups to this object.
	/// </summary>
	private void EnableBonusItem()
	{	
		string Bonus = null;

    	for (int i = 0; i < 2; i++)
    	{
			int	randVal = mRand.Next(0,9);
			
			if((randVal+1) < 10)
			{
				Bonus = mCurrentAnswerGroup.name + "/Collectibles/" + _CollectibleItemName0 + (randVal+1);
			}
			else
			{
				Bonus = mCurrentAnswerGroup.name + "/Collectibles/" + _CollectibleItemName0 + (randVal+1);
			}
			
			if (mCurrentCollectibles[randVal] == null) 
			{
				continue;
			}
			mCurrentCollectibles[randVal].SetActiveRecursively(true);
			ObCollect co = mCurrentCollectibles[randVal].GetComponent("ObCollect") as ObCollect;
			co._MessageObject = gameObject;
    	}
	}
	
    /// <summary>
    /// Goal reached, ignored once the stage is lost. It stops the timer and idles, counts the
    /// stage, ends squash mode and pauses. It then plays the complete SFX with its VO 1 s later and
    /// scores the stage. The timer stops first, so ComputeStageScore reads the time left at this
    /// moment.
    /// </summary>
    public void OnStageComplete(BtGoalItem GoalItem)
    {
       if (mLostGame)
       {
          return;
       }	   
		
		mGoalItem = GoalItem;
		HideandStopTimer();
		mIdleMgr.StopIdles();
		
		mCurrentQuestionNum ++;
		
		if(mBall)
		{
			((BtRollerSquashBall)mBall).mSquashMode = false;
			((BtRollerSquashBall)mBall).pInvincible = false;
		}
      
      mBall.mRollerSquash.PauseGame(true);
      AvAvatar.pState = AvAvatarState.DONE;
      AvAvatar.pToolbar.active = false;			   	 
	  PauseGame(true);
      
      SnChannel.Play(_QuestionCompleteSFX, "SFX_Pool", 0, true, gameObject);
      mWaitForVOPlay = true;
       
       SnChannel.StopPool("VO_Pool");
       
       SetVOToPlayAFterSFX(_QuesitonCompleteVO, 1000);
       ComputeStageScore();
    }
    
    /// <summary>
    /// Fills the stage end panel. mCurrentQuestionNum has already been incremented, so the first
    /// stage shows as stage 1, followed by the panel's complete or incomplete text.
    /// </summary>
    private void ResetStage()
    {
		Debug.Log ("--------------------------------- stage score in Reset Stage is : " + mStageScore);
		
	  DestroyAnswerTextures();
	  
	  UiItem txtTitle;
	  txtTitle = mStageEndUI.FindItem("TxtStage");
	  UiItem txtTitleComplete = txtTitle.FindChildItem("TxtComplete");
	  UiItem txtTitleInComplete = txtTitle.FindChildItem("TxtInComplete");
	  string titleStr = "" + mCurrentQuestionNum + " " + txtTitleComplete.GetText();
      if (mLostGame)
      {
        titleStr = "" + mCurrentQuestionNum + " " + txtTitleInComplete.GetText();
      }
      titleStr = "Stage  " + titleStr;
	  txtTitle.SetText(titleStr);
	  
	  UiItem txtStagePts;
	  txtStagePts = mStageEndUI.FindItem("TxtStagePts");
	  UiItem txtStagePtsNum = txtStagePts.FindChildItem("TxtPointsNum");
	  txtStagePtsNum.SetText("" + mStageScore);
	  
	  UiItem txtTotal;
	  txtTotal = mStageEndUI.FindItem("TxtTotal");
	  UiItem txtTotalNum = txtTotal.FindChildItem("TxtTotalNum");
	  txtTotalNum.SetText("" + mGameTotalScore);

	  mRoundIndicatorManager._Visible = false;
    }
    
    /// <summary>
    /// Destroys the particles held by the two properties and lets the goal item clean up its own.
    /// </summary>
    private void DestroyParticles()
    {
   	  if (pAnsItemParticle != null)
   	  {
   	  	Destroy (pAnsItemParticle);
   	  }

   	  if (mGoalItem != null)
   	  {
   	  	mGoalItem.OnDestory();
   	  }
   	  
   	  if (pGoalItemParticle != null)
   	  {
   	  	Destroy (pGoalItemParticle);
   	  }
    }
    
    /// <summary>
    /// Continues after a stage end. At question 10 or later, the GameMode.Wii mode leaves through
    /// OnBackButton and other modes grant rewards first. Health has just been reset to 3, so the
    /// question count alone chooses between another stage and the final score.
    /// </summary>
    public void NextStage()
    {
        if (WiiFrameUpdate.pGameMode == GameMode.Wii)
        {
        	if (mCurrentQuestionNum >= 10)
        	{
        		OnBackButton ();
				return;
        	}
        }
        else
        {
        	if (mCurrentQuestionNum >= 10)
        	{
        		GiveRewards();
        	}
        }
        
		if (mBall != null)
		{
			((BtRollerSquashBall)mBall).Respawn ();
		}
		
		mPlayerHlth = 3;
		
        SnChannel.StopPool("Music_Pool");
       
		if (mCurrentQuestionNum < mMinNumQuestionsPerRound && mPlayerHlth > 0)
		{
			 SetupNewStage();
		}
		else
		{
			 ComputeFinalScore();
		}
    }
    
   /// <summary>
   /// Starts loading the next layout; because false is passed, AdditiveLevelLoaded continues with
   /// ContinueSetupNewStage.
   /// </summary>
   private void SetupNewStage()
   {
      mGameOver = false;

	  ActivateLevelGroup(false);
   }
   
   /// <summary>
   /// Next-stage counterpart of the first-question setup in DisplayQuestion: it hides the lesson
   /// menu, restores the toolbar, wakes the enemies and shows the question.
   /// </summary>
   private void ContinueSetupNewStage()
   {
      mLessonMenuUI.HideLoadMenu();
      mLessonMenuUI.enabled = false;
      
      AvAvatar.pToolbar.active = true;
      mToolbarHUD.SendMessage("DisableUIElement", true, SendMessageOptions.DontRequireReceiver);
      
            
      mSpeakerButton.Disable();
      
	  SetUpEnemyParams();
      DisplayQuestion();
   }
   
   
   /// <summary>
   /// Needs an entry in _StageDialogueVOs for the current question; the end of that clip triggers
   /// PlayQuestion through OnSnEvent.
   /// </summary>
   private void PlayStagePrompt()
   {
		SnChannel.Play(_StageDialogueVOs[mCurrentQuestionNum], "VO_Pool", 0, true, gameObject);
   }
   
	/// <summary>
	/// Scores the stage from the countdown time left, as a percentage of _MaxTimeToReachGoal capped
	/// at 100. With a 30 s maximum and 20 s left the percentage is 66.7, giving 22 points, while 21
	/// s left gives exactly 70 and 25 points. If the countdown never started, its 999 caps to 100
	/// and gives 25. A lost stage keeps only the answer score.
	/// </summary>
	void ComputeStageScore()
	{
		Debug.Log ("Score Calculation done..................................");
		
		if (!mLostGame)
		{       
	        if (_MaxTimeToReachGoal == 0)
	        {
	        	_MaxTimeToReachGoal = 100;
	        }
	        
			float myModifiedTimeProper = mfTimeCounterOnAnswerTrigger;  				
			float myGoalReachedProb = (float) myModifiedTimeProper / (float) _MaxTimeToReachGoal;
			
			if (myGoalReachedProb > 1.0)
				myGoalReachedProb = 1.0f;
			
			myGoalReachedProb *= 100.0f;
				

			// Boundaries: exactly 70 scores 25 and exactly 60 scores 20. A percentage of 0 or less
			// leaves mGoalReachedScore at its previous value, which ResetValueOnStageChange sets
			// to 0.
			if (myGoalReachedProb >= 70 )
			{
			    mGoalReachedScore = 25;
	        }
	        else if (myGoalReachedProb > 60 && myGoalReachedProb < 70 )
	        {
	            mGoalReachedScore = 22;
	      	}
		    else if (myGoalReachedProb > 50 && myGoalReachedProb <= 60 )
		    {
		        mGoalReachedScore = 20;
		    }
	        else if (myGoalReachedProb >  40 && myGoalReachedProb <=50 )
	        {
		        mGoalReachedScore = 17;
   			}
	        else if (myGoalReachedProb >  30 && myGoalReachedProb <= 40 )
	        {
	            mGoalReachedScore = 15;
	        }
        	else if (myGoalReachedProb > 20 && myGoalReachedProb <= 30 )
        	{
            	mGoalReachedScore = 10;
        	}
        	else if (myGoalReachedProb > 0 && myGoalReachedProb <= 20 ) 
        	{
            	mGoalReachedScore = 5;
			}
			
			mStageScore = mCorrectAnsScore + mGoalReachedScore;
		}
        else
        {
           mGoalReachedScore = 0;       
           mStageScore = mCorrectAnsScore;
        }
       
       mGameTotalScore += mStageScore;
       
		mStageEndUI.enabled = true;		
       ResetStage();			
	}
	
	/// <summary>
	/// Round end for modes other than GameMode.Wii: it fills the round panel, ends the content
	/// round and unloads the bundle and layout. It then shows the sand dollar results that
	/// GiveRewards stored when NextStage called it.
	/// </summary>
	private void ComputeFinalScore()
	{
	   if (WiiFrameUpdate.pGameMode == GameMode.Wii)
	   {
	   	  return;
	   }
	   
	  UiItem txtStagePts;
	  txtStagePts = mRoundEndUI.FindItem("TxtStagePts");
	  UiItem txtStagePtsNum = txtStagePts.FindChildItem("TxtPointsNum");
	  txtStagePtsNum.SetText("" + mStageScore);
	  
	  UiItem txtTotal;
	  txtTotal = mRoundEndUI.FindItem("TxtTotal");
	  UiItem txtTotalNum = txtTotal.FindChildItem("TxtTotalNum");
	  txtTotalNum.SetText("" + mGameTotalScore);
	  
	  SetGameMCMEndRorund();
	  
      if (mAssets != null)
      {
         DestroyAndUnloadAnswerGroup();
         mAssets = null;
         Debug.Log("UNLOADING THE BUNDLE IN COMPUTEFINALSCORE");
         RsResourceManager.Unload(mBundleURL);
      }  
      
      GameObject Sobj = GameObject.Find("PfRewardSystem") as GameObject;
	  
		if (Sobj != null)
		{
			RewardSystem inObj = Sobj.GetComponent("RewardSystem") as RewardSystem;
			if (inObj != null)
			{
				Debug.Log("THE DIFFICULTY IS " + inObj.pCurrentDifficulty);
				
				LevelInfo info = inObj.GetLevelInfo();
				ShowEndRound(info, mCurrentNumBlueSandDollars, mCurrentNumGoldSandDollars, mAwardBlueSandDollar, mAwardGoldSandDollar);
			}
		}
	}

	/// <summary>
	/// Returns to the lesson menu after the round panel; the negative clock stops the prompt
	/// repeat.
	/// </summary>
	public void EndGame()
	{
		mLessonMenuLoaded = true;
		mRoundEndUI.enabled = false;
		SnChannel.StopPool("VO_Pool");
		mTimeSinceQuestionVOPlayed = -1;
		mGameTotalScore = 0;
		
		mLessonMenuUI.enabled = true;
	}
	
	/// <summary>
	/// Stage loss from health or timeout. The flag blocks OnStageComplete and the prompt repeat,
	/// the meter marks the stage failed and the question index moves on. The lose VO is queued with
	/// no wait, so it plays on the next Update after the SFX starts.
	/// </summary>
	private void LostGame()
	{
		Debug.Log("Lost Game reached+++++++++++++++++++++++++++++++++++++:" + mStageScore);
		
      mLostGame = true;
      HideandStopTimer();
		mIdleMgr.StopIdles();
		 
		mRoundIndicatorManager.SetRoundMeterStatus(mCurrentQuestionNum, RoundStatus.FAILED);
		
		mCurrentQuestionNum ++;
      
		if(mBall)
		{
			((BtRollerSquashBall)mBall).mSquashMode = false;
			((BtRollerSquashBall)mBall).pInvincible = false;
		}
        AvAvatar.pState = AvAvatarState.DONE; 
		mBall.mRollerSquash.PauseGame(true);
		AvAvatar.pToolbar.active = false;			   			 	 
		PauseGame(true);

      SnChannel.Play(_LoseStageSFX, "SFX_Pool", 0, true, gameObject);
      mWaitForVOPlay = true;
       SetVOToPlayAFterSFX(_LoseStageVO, 0);

       ComputeStageScore();
	}
    
    /// <summary>
    /// Takes the delay in milliseconds, so 500 becomes 0.5 s; only one voiceover can be pending.
    /// </summary>
    private void SetVOToPlayAFterSFX(AudioClip PlayVOs, float WaitTime)
    {
    	mNextVO = PlayVOs;
    	
    	mWaitForVOTime = WaitTime/1000;
    	mWaitForVOPlay = true;
    }
    
    private void PlayVOAfterSFX()
    {
		        SnChannel.Play(mNextVO, "VO_Pool", 0, true, gameObject);
    }
	
	void GameOver(int goldEarned)
	{
	   mLogData += goldEarned;
		
	   UiItem txtStagePts;
	   txtStagePts = mRoundEndUI.FindItem("TxtStagePts");
	   UiItem txtStagePtsNum = txtStagePts.FindChildItem("TxtPointsNum");
	   txtStagePtsNum.SetText("" + mStageScore);

	   UiItem txtTotal;
	   txtTotal = mRoundEndUI.FindItem("TxtTotal");
	   UiItem txtTotalNum = txtTotal.FindChildItem("TxtTotalNum");
	   txtTotalNum.SetText("" + mGameTotalScore);

	   mStageEndUI.enabled = false;	
	   mRoundEndUI.enabled = true;		
	   
	   SetGameMCMEndRorund();	   
	}

	/// <summary>
	/// Ends the content round as a success once correct answers reach the round length, as a
	/// failure at 0 health, and otherwise leaves it open.
	/// </summary>
	void SetGameMCMEndRorund()
	{
	   if (mStageCounter >= mMinNumQuestionsPerRound)
	   {
	      mCM.EndRound(true);
	   }    
	   else if (mPlayerHlth <= 0)
	   {
	      mCM.EndRound(false);
	   }
	}


	/// <summary>
	/// Leaves the game at once: it stops sounds and idles, tears down the answers and layout, and
	/// ends the content round as a failure. It also unloads the bundle, resets the scores and hides
	/// both end panels before handing back to the lesson menu.
	/// </summary>
	public void OnBackButton()
	{
		mIdleMgr.StopIdles();
	  if (mAnswerItem != null)
	  {
   	  	mAnswerItem.DestroyParticleEffect();
      }
	  
	  mRoundIndicatorManager.ResetRounds();
	  mRoundIndicatorManager._Visible = false;
	  mBall.mRollerSquash.PauseGame(true);
	  AvAvatar.pState = AvAvatarState.DONE;
       AvAvatar.pToolbar.active = false;
	  
      PauseGame(true);

	  	SnChannel.StopAll();	
		SnChannel.ReleaseAllChannels();
		
		DestroyAnswerTextures();

		DestroyAndUnloadAnswerGroup();
	  	mCM.EndRound(false);
		
        if (mAssets != null)
        {
         	mAssets = null;
         	Debug.Log("UNLOADING THE BUNDLE IN ONBACKBUTTON");
         	RsResourceManager.Unload(mBundleURL);
        }
        
        mLessonMenuUI.enabled = true;
        mLessonMenuLoaded = true;
		mCorrectAnsScore = 0;
		mStageScore = 0;
		mGameTotalScore = 0;
		mTimeSinceQuestionVOPlayed = -1;
		HideandStopTimer();
      	PauseGame(true);
      	
      	mGameTotalScore = 0;
      	mStageEndUI.enabled = false;
	  	mRoundEndUI.enabled = false;
      	((BtRollerSquashBall)mBall).ResetBallSFX ();
	}
	
	/// <summary>
	/// Destroys the current group and unloads its level. The name is kept, so a layout kept for the
	/// next stage (or round) is loaded again.
	/// </summary>
	public void DestroyAndUnloadAnswerGroup()
	{
		Destroy(mCurrentAnswerGroup);
		mCurrentAnswerGroup = null;

        if (GameObject.Find ("!Levels") != null)
        {
        	Destroy (GameObject.Find ("!Levels"));
        }
        
        Debug.Log("TRY TO UNLOAD ADDITIVE LEVEL :" + mAdditiveLevelName);
        
        if (mAdditiveLevelName != "")
        {
        	Debug.Log("DESTROYING THE LEVEL AND MAKING IT NULL " + mCurrentAnswerGroup);
        	Application.UnloadLevelAssets(mAdditiveLevelName, true);
		    Application.UnloadBundles(mAdditiveLevelName);
		  }
	}
	
	/// <summary>
	/// Tears down the layout and leaves the game: GameMode.Wii returns to the previous level, while
	/// other modes set the exit marker for the known module name and load the toolbar's exit level.
	/// </summary>
	public void EndActivity()
	{
				 
        Debug.Log("Activity ends here");
        
		DestroyAndUnloadAnswerGroup();
		mToolbarHUD.SetVisibility(false);	
		AvAvatar.SetActive(false);
		
		if (WiiFrameUpdate.pGameMode == GameMode.Wii)
		{
			RsResourceManager.LoadLevel(RsResourceManager.pLastLevel);
		}
		else
		{
			if (_GameModuleName == "BubbleTrouble")
			{
				AvAvatar.pStartLocation = "PfMarker_SbBubbleTroubleExit";
			}
			else if (_GameModuleName == "RubbleTrouble")
			{
				AvAvatar.pStartLocation = "PfMarker_IhRubbleTroubleExit";
			}
	        RsResourceManager.LoadLevel(mToolbarHUD._ExitLevel);
	    }
	}
	
	/// <summary>
	/// Puts a freshly loaded layout into its start state. Health is full and the timer is full but
	/// hidden, with the 999 idle value. Enemies walk at speed 0 until ProcessAnswer, the goal is
	/// inactive with a trigger collider, scores are zeroed and a new collectible array is made.
	/// Clearing mAllIntroVOPlayed makes the next prompt end call OnStartGame again.
	/// </summary>
	private void ResetValueOnStageChange()
	{
		mToolbarHUD.ResetHealth();
		mPlayerHlth = 3;
		SetTimeCounter(_MaxTimeToReachGoal);
		mfTimeCounterOnAnswerTrigger = 999;
		HideandStopTimer();
		
		mCurrentAnswerGroup.BroadcastMessage("SetWalkSpeed", 0.0f, SendMessageOptions.DontRequireReceiver);
		string goalName = mCurrentAnswerGroup.name + _GoalItemName;
			  
	    GameObject go = GameObject.Find(goalName) as GameObject;
	    go.collider.isTrigger = true;
	    BtGoalItem gm = go.GetComponent("BtGoalItem") as BtGoalItem;
	    gm.SendMessage("SetGoalActive", false, SendMessageOptions.DontRequireReceiver);
	    
	    mCorrectAnsScore = 0;
	    mStageScore = 0;
	    mGoalReachedScore = 0;
	    mAnsReached = false;
	  	Debug.Log("Collectibles is set properly " + _CollectibleNumPerLevel);
   		 //set array size to the number of collectibles for this stage
   		 if (mCurrentCollectibles != null)
   		 {
	   		 foreach(GameObject cObj in mCurrentCollectibles)
	   		 {
	   		   Destroy(cObj);
	   		 }
	   		 mCurrentCollectibles = null;
	   	  }
   		 mCurrentCollectibles = new GameObject[_CollectibleNumPerLevel];
				
		mGoalItem = null;
		
		mLostGame = false;
		
		mAllIntroVOPlayed = false;
		
		((BtRollerSquashBall)mBall).mIsWarningSfxPlayed = false;
		
		UpdateScoreHUD();
	}
	
	public void OnHighScoresDone()
	{
		mLessonMenuUI.enabled = true;
	}

	/// <summary>
	/// Round totals, zeroed once per round from ContinueLessonMenuDone.
	/// </summary>
	private void SetValueOnGameStart()
	{
		mStageCounter = 0;
		mGameTotalScore = 0;
		mPlayerHlth = 3;
	}
	
	/// <summary>
	/// Decides the round's sand dollars. Rounds marked FINISHED are counted: a first blue needs at
	/// least _MinLessonsToCompleteForBlueSD of them, and a first gold needs mGameTotalScore at or
	/// above the gold threshold for the difficulty. A player who already holds one keeps its flag
	/// and gets the again message. Later checks overwrite the message: with neither held, 10
	/// finished rounds and a score over the threshold end on the blue-and-gold message, and holding
	/// both ends on gold again.
	/// </summary>
	private void GiveRewards()
	{
		Debug.Log ("GIVE REWARDS CALLED");
		mCurrentSandDollarVO = null;
		
		int numWrongAnswers = 0;
		bool bAwardSandDollar = false;
		bool bAwardGoldDollar = false;
		
		for (int i = 0; i < mMinNumQuestionsPerRound; i++)
		{
			if (mRoundIndicatorManager.GetRoundStatus(i) == RoundStatus.FINISHED)
			{
				numWrongAnswers ++;
			}
		}
		
		GameObject Sobj = GameObject.Find("PfRewardSystem") as GameObject;
	  
		if (Sobj != null)
		{
			RewardSystem inObj = Sobj.GetComponent("RewardSystem") as RewardSystem;
			if (inObj != null)
			{
				Debug.Log ("THE DIFFICULTY IS " + inObj.pCurrentDifficulty);
				LevelInfo myLevel = inObj.GetLevelInfo();
				RewardLevelInfo myRewardInfo = inObj.GetRewardLevelInfo();
				
				if (myLevel != null && myRewardInfo != null)
				{
					//----------------------------------------------//
					// Determine if Sand Dollar should be Awarded   //
					// - SD Reward should only be awarded once      //
					//----------------------------------------------//
					string rewardText = null;
					int difficulty = inObj.pCurrentDifficulty;
					int numBlues = myLevel.mNumWD;
					int numGolds = myLevel.mNumGD;
					
					// The difficulty indexes the gold threshold array, so a negative value is
					// clamped to 0.
					if (difficulty < 0) difficulty = 0;
					   
					UiItem txtReward = mRoundEndUI.FindItem("TxtRewardMsg");
					
					SnChannel.StopPool("VO_Pool"); 

					// Award blue sd after enough completed lessons
					if ((numWrongAnswers >= _MinLessonsToCompleteForBlueSD)
					    && (numBlues < 1))
					{	   
						bAwardSandDollar = true;
						myLevel.IncrementWD(myRewardInfo._IncrSD);
						 Debug.Log ("SD awarded");
						mCurrentSandDollarVO = mRoundEndUI._RewardMsgBlueSandDollar._VO;
						rewardText = mRoundEndUI._RewardMsgBlueSandDollar.text;
					}
					else
					{
							mCurrentSandDollarVO = mRoundEndUI._RewardMsgNoSandDollars._VO;
							rewardText = mRoundEndUI._RewardMsgNoSandDollars.text;						
					}
				   
					if ((numGolds < 1)				    
						&& (mGameTotalScore >= myRewardInfo._GoldDollars[difficulty]))
					   
					{
						 
						bAwardGoldDollar = true;
						myLevel.IncrementGD(myRewardInfo._IncrGD);
						 
						Debug.Log ("GD awarded");
						mCurrentSandDollarVO = (bAwardSandDollar ? mRoundEndUI._RewardMsgBlueandGoldSandollar : mRoundEndUI._RewardMsgGoldSandDollar)._VO;
						rewardText = (bAwardSandDollar ? mRoundEndUI._RewardMsgBlueandGoldSandollar : mRoundEndUI._RewardMsgGoldSandDollar).text;
					}

						if (numBlues > 0)
						{
							bAwardSandDollar = true;
							mCurrentSandDollarVO = mRoundEndUI._RewardMsgBlueAgain._VO;
							rewardText = mRoundEndUI._RewardMsgBlueAgain.text;

							if (numGolds < 1 && mGameTotalScore >= myRewardInfo._GoldDollars[difficulty])
							{
								bAwardGoldDollar = true;
								mCurrentSandDollarVO = mRoundEndUI._RewardMsgGoldSandDollar._VO;
								rewardText = mRoundEndUI._RewardMsgGoldSandDollar.text;
							}
						}

						if (numGolds > 0)
						{
							bAwardGoldDollar = true;
							  
							mCurrentSandDollarVO = mRoundEndUI._RewardMsgGoldAgain._VO;
							rewardText = mRoundEndUI._RewardMsgGoldAgain.text;
						}

					mAwardBlueSandDollar = bAwardSandDollar;
					mAwardGoldSandDollar = bAwardGoldDollar;
					
					// The counts from before this round's increments are kept, and ShowEndRound
					// uses them to decide whether to show a number.
					mCurrentNumBlueSandDollars = numBlues;
					mCurrentNumGoldSandDollars = numGolds;
					
					if (txtReward != null && rewardText != null)
					{
						txtReward.SetText(rewardText);
					}
					else
					{
						Debug.Log("ERROR: END ROUND REWARD MESSAGE ITEM OR TEXT IS NULL!!");
					}
									
					
					// Reward status is only set while at least one kind was not held when the
					// round began.
					if (numBlues < 1 || numGolds < 1)
					{
						inObj.SetRewardStatus();
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the running score next to the gold target for the difficulty. The score includes the
	/// answer score that ComputeStageScore has not yet added; without a reward system the target
	/// shows 999.
	/// </summary>
	public void UpdateScoreHUD()
	{
		int goldToEarn = 999;
		GameObject Sobj = GameObject.Find("PfRewardSystem") as GameObject;
	  
		if (Sobj != null)
		{
			RewardSystem inObj = Sobj.GetComponent("RewardSystem") as RewardSystem;
			if (inObj != null)
			{
				Debug.Log ("THE DIFFICULTY IS " + inObj.pCurrentDifficulty);
				LevelInfo myLevel = inObj.GetLevelInfo();
				RewardLevelInfo myRewardInfo = inObj.GetRewardLevelInfo();
				
				if (myLevel != null && myRewardInfo != null)
				{
					int difficulty = inObj.pCurrentDifficulty;
					goldToEarn = myRewardInfo._GoldDollars[difficulty];
				}
			}
		}

        UiItem ScorebkgIcon = mToolbarHUD.FindItem("ScoreBkg");
		
		if(ScorebkgIcon != null)
		{
            UiItem score = ScorebkgIcon.FindChildItemAt(2);
            UiItem goaldollar = ScorebkgIcon.FindChildItemAt(3);
        
            if (score != null && goaldollar != null )
            {
                int totalScore = mGameTotalScore + mCorrectAnsScore;
                 score.SetText(totalScore.ToString());
                 goaldollar.SetText(goldToEarn.ToString());
                
            }
		}
	}
	
    /// <summary>
    /// Plays the award clip of each sand dollar animation, or resets it to clip 0. A count label
    /// appears only when none was held before the round, and for blue only when the count also
    /// changed. It then pauses play, swaps the stage panel for the round panel and plays the reward
    /// VO chosen by GiveRewards.
    /// </summary>
    private void ShowEndRound(LevelInfo info, int wdCountBefore, int gdCountBefore,
       bool awardSandDollar, bool awardGoldDollar)
    {
       UiAnim2D aniBlue = mRoundEndUI.FindItem("AniSandDollarBlue") as UiAnim2D;
       UiAnim2D aniGold = mRoundEndUI.FindItem("AniSandDollarGold") as UiAnim2D;
       
       UiItem itemChild = null;
       if (aniBlue != null)
       {
          itemChild = aniBlue.FindChildItemAt(0);
          if (itemChild != null)
          {
             itemChild.SetText("");
             // Award Blue SD
             if (awardSandDollar)
             {
                aniBlue.Play(1, -1, 1.0f);
                
                if (wdCountBefore == 0 && info.mNumWD != wdCountBefore)
                {
                   Debug.Log("wd count set to " + info.mNumWD);
                   itemChild.SetText(info.mNumWD.ToString());
                }
             }
             else
             {
                aniBlue.Play(0, -1, 1.0f);
                aniBlue.Update();
             }
          }
       }
       
       if (aniGold != null)
       {
          itemChild = aniGold.FindChildItemAt(0);
          if (itemChild != null)
          {
             itemChild.SetText("");
             if (awardGoldDollar)
             {
                aniGold.Play(1, -1, 1.0f);
                if (gdCountBefore == 0)
                {
                   Debug.Log("gd count set to " + info.mNumGD);
                   itemChild.SetText(info.mNumGD.ToString());
                }
             }
             else
             {
                aniGold.Play(0, -1, 1.0f);
                aniGold.Update();
             }
          }
       }
            
      mBall.mRollerSquash.PauseGame(true);
      AvAvatar.pState = AvAvatarState.DONE;
      AvAvatar.pToolbar.active = false;			   	 
	   PauseGame(true);

	   mStageEndUI.enabled = false;	
	   mRoundEndUI.enabled = true;		
		
		if (mCurrentSandDollarVO != null)
		{
			SnChannel.Play(mCurrentSandDollarVO, "VO_Pool", 0, true, gameObject);
		}
    }
    
    /// <summary>
    /// Needs SetTimeCounter to have run first, since that call sets both timer items.
    /// </summary>
    private void ShowandStartTimer()
    {
    	mStartTimer = true;
    	mUiTimerBkg.SetVisibility(true);
    	mUiTimer.SetVisibility(true);
    	mUiTimer.Enable();
	}
	
	private void HideandStopTimer()
	{
		mStartTimer = false;
    	mUiTimerBkg.SetVisibility(false);
    	mUiTimer.SetVisibility(false);
    	mUiTimer.Disable();
	}
            
}
