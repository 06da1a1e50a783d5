/*
 * Shows the end-of-show results. SetResults writes both totals, shows the win text when the
 * player's score is greater than or equal to the opponent's, restores the avatar's original parts
 * and awards sand dollars for the current collection. A white dollar is awarded the first time a
 * collection is finished, and a gold dollar the first time the score reaches that collection's
 * threshold. While the screen is visible in the end-result state, the A button hides it.
 * ShowGameCompleteDialog then totals the dollars across all collections and either opens the
 * completion dialog or returns to the collection menu.
 */
using UnityEngine;
using System;

/// <summary>
/// Pairs the help text shown for one reward state with an optional voice-over clip.
/// </summary>
[System.SerializableAttribute()]
public class FSRewardHelp 
{
	public string _Name;
	public AudioClip _VO;
}

public class UiResults : UiInterface {
  
	public FSRewardHelp _EarnedBothSD;
	public FSRewardHelp _EarnedWhiteSD;
	public FSRewardHelp _TryEarningGoldSD;
	public FSRewardHelp _EarnedGoldSD;
	public FSRewardHelp _AlreadyEarnedBothSD;
	
	
	public int _NumberOfRounds = 3; // number of rounds in fashion show
	
	// max number of sanddollars in fashion show
	public int _MaxWhiteDollars = 60;
	public int _MaxGoldDollars = 30;
	
	// first entry is coral, second entry is coastline, etc ...
	public int[] _GoldDollarAchievementThreshhold = new int[10];
	
	private UiItem mOkBtn;
	private UiText mPlayerTotalScore;
	private UiText mAITotalScore;
	
	private UiAnim2D mAniSandDollarWhite;
	private UiAnim2D mAniSandDollarGold;
	
	private UiText mSandDollarWhiteCount;
	private UiText mSandDollarGoldCount;
	
	private UiItem mTxtWinLose;
	private UiItem mTxtLose;
	
	private UiText mTxtRewardHelp;

	public override void Initialize() {
		base.Initialize();
		
		mOkBtn = FindItem("OkBtn");
		
		UiText tempText  = (UiText) FindItem("TxtTotal");
		mPlayerTotalScore = (UiText) tempText.FindChildItem("TxtTotalNum");

		tempText = (UiText) FindItem("TxtOpponentTotal");
		mAITotalScore = (UiText) tempText.FindChildItem("TxtOppnentNum");
	
		mAniSandDollarWhite = (UiAnim2D) (FindItem("AniSandDollarWhite"));
		mAniSandDollarGold = (UiAnim2D) (FindItem("AniSandDollarGold"));
		
		mSandDollarWhiteCount = (UiText)mAniSandDollarWhite.FindChildItem("TxtTotalNum");
		mSandDollarGoldCount = (UiText)mAniSandDollarGold.FindChildItem("TxtTotalNum");
		
		mTxtWinLose = FindItem("TxtWinLose");
		
		mTxtLose =  FindItem("TxtLose");
		
		mTxtRewardHelp = (UiText) FindItem("TxtRewardHelp");
	}
	

	public void SetResults(int PlayerScores, int OpponentScore) {      
		mPlayerTotalScore.SetText(PlayerScores.ToString());
		
		mAITotalScore.SetText(OpponentScore.ToString());
		
		if (PlayerScores >= OpponentScore)
		{
			mTxtWinLose.SetVisibility(true);
			mTxtLose.SetVisibility(false);
		}
		else
		{
			mTxtWinLose.SetVisibility(false);
			mTxtLose.SetVisibility(true);
		}
		
		FashionShowMain.pInstance.ApplyOriginalAvatarParts();

		int numWDs = 0;
		int numGDs = 0;
		
		bool GDAchievement = false;	   
					   
		bool rewardChanged = false;
		
		FSRewardStates state = FSRewardStates.None;
		
		if (FashionShowMain.pInstance.pRewardSystem != null && FashionShowData.pInstance != null) {
		   
			numWDs = FashionShowMain.pInstance.pRewardSystem.GetWDCount(FashionShowData.pInstance.pCurrentCollectionIndex);
			numGDs = FashionShowMain.pInstance.pRewardSystem.GetGDCount(FashionShowData.pInstance.pCurrentCollectionIndex);
		
			if (PlayerScores >= _GoldDollarAchievementThreshhold[FashionShowData.pInstance.pCurrentCollectionIndex])
				GDAchievement = true;
			
			// The state comes from the counts held before this show. With no white dollar, the
			// state is EarnedBoth only when there is also no gold dollar and the threshold was
			// met; otherwise it is EarnedWhite. With a white dollar but no gold, the state is
			// EarnedGold or TryEarningGold. With both, it is AlreadyEarnedBoth. Example: counts 0
			// and 0, score 80, threshold 70 → EarnedBoth.
			if (numWDs == 0)
			{
				if (numGDs == 0 && GDAchievement == true)
					state = FSRewardStates.EarnedBoth;
				else
					state = FSRewardStates.EarnedWhite;
			}
			else if (numWDs != 0 && numGDs == 0)
			{
				if (GDAchievement == true)
					state = FSRewardStates.EarnedGold;
				else
					state = FSRewardStates.TryEarningGold;
			}
			else if (numWDs != 0 && numGDs != 0)
			{
				state = FSRewardStates.AlreadyEarnedBoth;
			}
			
			UpdateRewardHelp(state);
			
			// From here on, numWDs and numGDs hold the amount just awarded when something is
			// awarded. Otherwise they keep the earlier count, and the count text is left blank.
			if(numWDs == 0) 
			{
				numWDs = FashionShowMain.pInstance.pRewardSystem.GetRewardLevelInfo()._IncrSD;
			
				LevelInfo levelInfo = FashionShowMain.pInstance.pRewardSystem.GetLevelInfo();
				levelInfo.IncrementWD(FashionShowMain.pInstance.pRewardSystem.GetRewardLevelInfo()._IncrSD);
			
				mSandDollarWhiteCount.SetText( numWDs + "");
				
				rewardChanged = true;
			}
			else 
			{
				mSandDollarWhiteCount.SetText("");
			}
			
			if (numGDs == 0 && GDAchievement == true) 
			{
				numGDs = FashionShowMain.pInstance.pRewardSystem.GetRewardLevelInfo()._IncrGD;
			
				LevelInfo levelInfo = FashionShowMain.pInstance.pRewardSystem.GetLevelInfo();
				levelInfo.IncrementGD(FashionShowMain.pInstance.pRewardSystem.GetRewardLevelInfo()._IncrGD);
							
				mSandDollarGoldCount.SetText(numGDs + "");
			
				rewardChanged = true;
			}
			else
			{
				mSandDollarGoldCount.SetText("");
			}
			
			// The reward status is saved only when one of the two increments above ran.
			if(rewardChanged)
				FashionShowMain.pInstance.pRewardSystem.SetRewardStatus();
		}
		
		// The filled animation plays whenever the collection holds a dollar, whether it was earned
		// earlier or just now. If the reward system or the data is missing, both counts stay 0 and
		// both animations play NORMAL.
		if (numWDs > 0) 
		{
			mAniSandDollarWhite.Play((int)FashionShowMain.sDollarStates.NON_MT, 0, 1.0f);
		} 
		else 
		{
			mAniSandDollarWhite.Play((int)FashionShowMain.sDollarStates.NORMAL, 0, 1.0f);
		}
		
		if (numGDs > 0) 
		{
			mAniSandDollarGold.Play((int)FashionShowMain.sDollarStates.NON_MT, 0, 1.0f);
		} 
		else 
		{
			mAniSandDollarGold.Play((int)FashionShowMain.sDollarStates.NORMAL, 0, 1.0f);
		}
	}
	
	/// <summary>
	/// None clears the help text. Every other state shows its entry's name and plays its voice-over
	/// only if one is assigned.
	/// </summary>
	private void UpdateRewardHelp(FSRewardStates state)
	{
		
		switch(state)
		{
			case FSRewardStates.None:
			mTxtRewardHelp.SetText("");
			break;
			
			case FSRewardStates.EarnedBoth:
			mTxtRewardHelp.SetText(_EarnedBothSD._Name);
			if (_EarnedBothSD._VO != null)
			{
				SnChannel.Play(_EarnedBothSD._VO, "VO_Pool", 0, true);	
			}
			break;
			
			case FSRewardStates.EarnedWhite:
			mTxtRewardHelp.SetText(_EarnedWhiteSD._Name);
			if (_EarnedWhiteSD._VO != null)
			{
				SnChannel.Play(_EarnedWhiteSD._VO, "VO_Pool", 0, true);	
			}
			break;
			
			case FSRewardStates.EarnedGold:
			mTxtRewardHelp.SetText(_EarnedGoldSD._Name);
			if (_EarnedGoldSD._VO != null)
			{
				SnChannel.Play(_EarnedGoldSD._VO, "VO_Pool", 0, true);	
			}
			break;
			
			case FSRewardStates.TryEarningGold:
			mTxtRewardHelp.SetText(_TryEarningGoldSD._Name);
			if (_TryEarningGoldSD._VO != null)
			{
				SnChannel.Play(_TryEarningGoldSD._VO, "VO_Pool", 0, true);	
			}
			break;
			
			case FSRewardStates.AlreadyEarnedBoth:
			mTxtRewardHelp.SetText(_AlreadyEarnedBothSD._Name);
			if (_AlreadyEarnedBothSD._VO != null)
			{
				SnChannel.Play(_AlreadyEarnedBothSD._VO, "VO_Pool", 0, true);	
			}
			break;
		}
	}
	
	
	/// <summary>
	/// The A press is handled only while the screen is visible, the game is not paused, and both
	/// the state and the sub-state are the results ones. The frame check stops a press from being
	/// handled twice in the frame it was already processed.
	/// </summary>
	public override void Update() 
	{
		base.Update();
		if (!_Visible) 
		{
			return;
		}
		
		if (FashionShowMain.pInstance != null && WiiFrameUpdate.pIsGamePaused == false
			&& FashionShowMain.pInstance.pGameSubState == GameSubStates.EndResult 
			&& FashionShowMain.pInstance.pGameState == GameStates.ResultsScreen) 
		{
			WiiRemote wii = WiiInput.GetControllerState(0);
			if (mClickProcessedFrame != Time.frameCount) 
			{
				if (wii.GetButtonUp(WiiButton.A) || (Application.isEditor == true && Input.GetKeyUp("a")) ) 
				{
					// Input is marked processed and the axes are reset both before and after the
					// screen is hidden and the dialog opens.
					MarkInputProcessed();
					Input.ResetInputAxes();
					Show(false);
					ShowGameCompleteDialog();
					MarkInputProcessed();
					Input.ResetInputAxes();
				}       
			}
		}
	}
	
	/// <summary>
	/// Sets the restart flag and the collection-menu state, then hides the screen. The completion
	/// dialog also gets this method as its callback.
	/// </summary>
	public void FinishCollection()
	{
		FashionShowMain.pInstance.pIsRestartDressingRoom = true;
		FashionShowMain.pInstance.pGameState = GameStates.CollectionMenu;
		
		Show(false);
	}

	
	/// <summary>
	/// Called when the results screen is dismissed.
	/// </summary>
	public void ShowGameCompleteDialog()
	{
		// count the number of WDs and GDs earned in the game
		int numWDs = 0;
		int numGDs = 0;
		bool WDCompletion = false;
		bool GDCompletion = false;
		string[] collectionNames = FashionShowData.pInstance.GetCollectionNames();
		
		// Adds up the dollars of every collection index, not just the current one.
		for(int i = 0; i < collectionNames.Length; i++)
		{
			numWDs += FashionShowMain.pInstance.pRewardSystem.GetWDCount(i);
			numGDs += FashionShowMain.pInstance.pRewardSystem.GetGDCount(i);
		}
		
		// Completion means reaching the maximum or going past it. With the defaults, 60 white and
		// 20 gold give WD complete and GD not complete, which opens the dialog.
		WDCompletion = (numWDs < _MaxWhiteDollars ? false : true);
		GDCompletion = (numGDs < _MaxGoldDollars ? false : true);
		
		GameObject dialog = GameObject.Find("PfCompletionDialog");
		
		// If the dialog object or its component is not found, neither the dialog nor
		// FinishCollection runs.
		if (dialog != null)
		{
			UiCompletionDialog comp_dialog = (UiCompletionDialog)dialog.GetComponent("UiCompletionDialog");				
			if (comp_dialog != null)
			{
				if (WDCompletion == true || GDCompletion == true)
				{
					DelegateClass.FunctionHandler handler = new DelegateClass.FunctionHandler(FinishCollection);
					comp_dialog.SetCompletion(WDCompletion, GDCompletion, handler);
				}
				else
				{	
					FinishCollection();	
				}
			}
		}
	}
}
