/*
 * Runs the dance game's song-selection screen. It looks up its UI items by name, ties the idle
 * voice manager to visibility, and relays clicks on exit, difficulty and start to the "Main
 * Camera" object through SendMessage. Initialize must run first, since every other method uses the
 * items and camera object it fetches. The chosen difficulty lives in three flags that OnGUI
 * reapplies as item states; Start clears them and hides the selection controls. OnShowMovie raises
 * mMoviePlaying, and Update tears the movie state down once playback has stopped and the tutorial
 * object is inactive.
 */
using UnityEngine;

public class UiDanceMain : UiInterface 
{	
	#region Variables
	public TextAsset  _TutorialTextAsset;
	
	public CoIdleManager mIdleMgr;
	
	public string 	_IntroMovieName	= "";
	
	GameObject 		mDanceUiObj;
	
	UiItem 			mStartBtn;
	UiItem 			mEasyBtn;
	UiItem 			mMedBtn;
	UiItem 			mHardBtn;
	UiItem 			mBackBtn;
	UiItem 			mBkg;
	
	UiItem 			mUp;
	UiItem 			mDn;
	
	UiItem 			mHelpBtn;
	UiItem 			mScoreBkg;
	UiItem 			mScore;
	UiItem 			mGoldScore;
	
	/// <summary>
	/// Set through SwungWiiRemote; while true, Update resets the idle manager on every frame.
	/// </summary>
	bool 			mSwungWiiRemote;
	public GameObject				UiTutorialObj;
	/// <summary>
	/// Base drawing in OnGUI is skipped until StartTutorial sets this, so the screen draws nothing
	/// before then.
	/// </summary>
	bool							mDataReady;
	MenuDanceSongs					mMenu;
	
	GameObject						mUiGenericDB;
	UiMovie							mMovie;
	public bool							mMoviePlaying 		= false;
	/// <summary>
	/// At most one of the three level flags is true: each level click sets its own and clears the
	/// other two, and Start clears all three.
	/// </summary>
	bool 							easyBtnPressed 		= false;
	bool							medBtnPressed 		= false;
	bool							hardBtnPressed		= false;
	int								HackCount;
	#endregion
	
	/// <summary>
	/// Idles run only while the screen is shown; hiding it stops them.
	/// </summary>
	public override void SetVisibility(bool t){
		base.SetVisibility(t);
		if(t){
			mIdleMgr.StartIdles();
		} else {
			mIdleMgr.StopIdles();
		}
	}
	
	public void StopIdleVO()
	{
		mIdleMgr.StopIdles();
	}
	
	//===========================
	// Callback
	//===========================
	public void CallRestartGame() {
		
		mDanceUiObj.SendMessage("RestartGame");
	}
	
	/// <summary>
	/// Gives the completion dialog a callback that, when invoked, asks the camera object to restart
	/// the game.
	/// </summary>
	public void CallDelegateFunc(bool completeWhiteDollar, bool completeGoldDollar, UiCompletionDialog mUiCompletionDialog) {
		
		DelegateClass.FunctionHandler delegateFunc = new DelegateClass.FunctionHandler(this.CallRestartGame);
		mUiCompletionDialog.SetCompletion(completeWhiteDollar, completeGoldDollar, delegateFunc);
	}
	
	
	public override void Initialize(){
		base.Initialize();
		
		// Every SendMessage in this class goes to this object, so an object with this name must
		// exist in the scene.
		mDanceUiObj = GameObject.Find("Main Camera");

		//==========================================================
		// Idle Manager
		//==========================================================
		mIdleMgr 		= GetComponent("CoIdleManager") as CoIdleManager;
		mIdleMgr.StartIdles();
		//=======
		mBackBtn 		= FindItem("BackBtn");
		mStartBtn		= FindItem("StartGame");
			
		mUp				= FindItem("btnUp");
		mDn				= FindItem("btnDn");
		
		mHelpBtn		= FindItem("HelpBtn");
		mBkg			= FindItem("SongBkg");
		
		mEasyBtn		= FindItem("Easy");
		mMedBtn			= FindItem("Medium");
		mHardBtn		= FindItem("Hard");
		
		mScoreBkg 		= FindItem("ScoreBkg");
		mScore			= FindItem("Score");
		mGoldScore 		= FindItem("GoldScore");
		
		// The level buttons stay disabled until EnableLevelButtons runs, and Start stays disabled
		// until a level is clicked.
		DisableLevelButtons();
		
		// The screen starts hidden, which also stops the idles started just above; StartTutorial
		// later shows it.
		SetVisibility(false);
		SetPriority(10);
		
		mMenu 			= GetComponent("MenuDanceSongs") as MenuDanceSongs;
		
	}
	
	public override void Update()
	{	
		//==========================================================
		// Movie from SN System
		//==========================================================
		if(mMoviePlaying == true && WiiMoviePlayer.IsPlaying() == false && UiTutorialObj.active == false){
			SnChannel.StopPool("VO_Pool");
			WiiMoviePlayer.Stop();
			
			mMoviePlaying 	= false;
			
			StopIdleVO();
			
			// Passing STOP reuses the end-of-movie teardown: the generic dialog is destroyed,
			// input is re-enabled, and the camera object is told the movie is done.
			OnIntroMovieEvent(UiMovieEventType.STOP);
		}
		
		if(mSwungWiiRemote == true) {
			mIdleMgr.ResetIdles();
		}
		
		base.Update();
	}
	
	//========================================
	// Some Callback
	//========================================
	
	public void DisableExit(bool t){
		mBackBtn.SetDisabled(t);
	}
	
	public void SwungWiiRemote(bool val) {
		mSwungWiiRemote = val;
	}
	
	public void OnShowMovie() {
        mMoviePlaying 											= true;
		
		UiTutorialObj.active 									= true;
		UiTutorialDB 	tutorialDB 									= UiTutorialObj.GetComponent("UiTutorialDB") as UiTutorialDB;
		tutorialDB.PlayTutorial(TutorialType.GeneralNavigation, this.gameObject);
		
		// Shows a copy of the cursor manager's "Loading" item, centered at (400, 262) and not
		// clickable.
		UiItem snLogo											= (UiCursorManager.pCursorManager as UiInterface).DuplicateItem("Loading");
		snLogo.SetCenterReg(true);
		snLogo.SetPosition(400.0f, 262.0f);
		snLogo.SetInteractive(false);
	}
	
	public void OnIntroMovieEvent(UiMovieEventType etype){
		if(etype == UiMovieEventType.STOP || etype == UiMovieEventType.END){
			Destroy(mUiGenericDB);
			SetInteractive(true);
			mDanceUiObj.SendMessage("OnMovieDone");
		}
	}
	
    //========================================
	// Tutorial
	//========================================
	public void PlayTutorial(string tname){
		TutorialManager.StartTutorial(_TutorialTextAsset, tname, false, 2, this.gameObject);
	}
	
	public void StartTutorial(){
		mDataReady 		= true;
		SetVisibility(true);
		// If the first-time tutorial does not start, OnTutorialDone runs at once so the song menu
		// still becomes interactive.
		if(!TutorialManager.StartTutorial(_TutorialTextAsset, "tnKrFirstTime", false, 2, this.gameObject)){
			OnTutorialDone("tnKrFirstTime");
		}
		
		mDanceUiObj.SendMessage("OnSetFirstTime");
	}
	
	public void StopTutorials(){
		TutorialManager.StopTutorials();
	}
	
	/// <summary>
	/// The tutorial name is ignored; whichever tutorial finishes, the song menu becomes interactive
	/// again and priority returns to 10.
	/// </summary>
	public void OnTutorialDone(string tname){
		mMenu.SetInteractive(true);
		SetPriority(10);
	}
	
	public override void OnGUI() {
		
		if(mMovie != null){
			if(HackCount++ > 100){
				mMovie.Stop();
				mMovie 	= null;
			}
		} 
		
		if(mDataReady){	
			base.OnGUI();
		}
		
		// Re-applied on every GUI pass so the chosen level stays CLICKED even if the base drawing
		// resets item states. With no level flag set, states are left as they are.
		if(easyBtnPressed == true){
			mEasyBtn.SetState(UiItemState.CLICKED);
			mMedBtn.SetState(UiItemState.NORMAL);
			mHardBtn.SetState(UiItemState.NORMAL);
		} else if(medBtnPressed == true){
			mEasyBtn.SetState(UiItemState.NORMAL);
			mMedBtn.SetState(UiItemState.CLICKED);
			mHardBtn.SetState(UiItemState.NORMAL);
		} else if(hardBtnPressed == true){
			mEasyBtn.SetState(UiItemState.NORMAL);
			mMedBtn.SetState(UiItemState.NORMAL);
			mHardBtn.SetState(UiItemState.CLICKED);
		}
	}
		
	public void SetScore(int s){
		// A missing score item makes this call do nothing.
		if(mScore != null){
			mScore.SetText(s.ToString());
		}
	}
		
	public void SetGoldScore(int s){
		if(mGoldScore != null){
			mGoldScore.SetText(s.ToString());
		}
	}
	
	public void EnableLevelButtons(){
		mEasyBtn.Enable();
		mMedBtn.Enable();
		mHardBtn.Enable();
	}
	
	/// <summary>
	/// Unlike EnableLevelButtons, this also disables Start and resets the three level states to
	/// NORMAL; Start is re-enabled only by a level click.
	/// </summary>
	public void DisableLevelButtons(){
		mEasyBtn.Disable();
		mMedBtn.Disable();
		mHardBtn.Disable();
		mStartBtn.Disable();
		mEasyBtn.SetState(UiItemState.NORMAL);
		mMedBtn.SetState(UiItemState.NORMAL);
		mHardBtn.SetState(UiItemState.NORMAL);
	}
	
	/// <summary>
	/// True shows the selection controls and hides the score background; false does the reverse.
	/// Only the score background may be absent, while all the other items must exist.
	/// </summary>
	public void SetSelectionMode(bool t){
		mMenu.SetVisibility(t);
		
		mEasyBtn.SetVisibility(t);
		mMedBtn.SetVisibility(t);
		mHardBtn.SetVisibility(t);
		mStartBtn.SetVisibility(t);
		mBkg.SetVisibility(t);
		mUp.SetVisibility(t);
		mDn.SetVisibility(t);
		mHelpBtn.SetVisibility(t);
		
		if(mScoreBkg != null){
			mScoreBkg.SetVisibility(!t);
		}
	}
	
	//=============
	// Events
	//=============
	public override	void ProcessClicked(UiItem	item){
		if(item == mBackBtn){
			 SetVisibility(false);
			 TutorialManager.StopTutorials();
			 mDanceUiObj.SendMessage("ExitGame");
		} else if (item == mHelpBtn){
			mIdleMgr.OnIdlePlay();
		} else if(item == mEasyBtn){
			// Each level click sends the difficulty name, records it in the flags, plays the start
			// prompt, enables Start and hands the gold score item to the camera object.
			mDanceUiObj.SendMessage("GetButtonPressed", "EASY");
			easyBtnPressed = true;
			medBtnPressed = false;
			hardBtnPressed = false;
			PlayTutorial("tnKrSelectStart");
			mStartBtn.Enable();
			mDanceUiObj.SendMessage("SetGoldScore", mGoldScore);
			
		} else if(item == mMedBtn){
			mDanceUiObj.SendMessage("GetButtonPressed", "MEDIUM");
			easyBtnPressed = false;
			medBtnPressed = true;
			hardBtnPressed = false;
			PlayTutorial("tnKrSelectStart");
			mStartBtn.Enable();
			mDanceUiObj.SendMessage("SetGoldScore", mGoldScore);
			
		} else if(item == mHardBtn){
			mDanceUiObj.SendMessage("GetButtonPressed", "HARD");
			easyBtnPressed = false;
			medBtnPressed = false;
			hardBtnPressed = true;
			PlayTutorial("tnKrSelectStart");
			mStartBtn.Enable();
			mDanceUiObj.SendMessage("SetGoldScore", mGoldScore);
			
		} else if(item == this.mStartBtn){
			// With the flags cleared, OnGUI stops forcing level states once the round begins.
			easyBtnPressed = false;
			medBtnPressed = false;
			hardBtnPressed = false;
			StopTutorials();
			SetSelectionMode(false);
			mDanceUiObj.SendMessage("GetButtonPressed", "START");
		}
		base.ProcessClicked(item);
	}
}
