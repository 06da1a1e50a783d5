/*
 * Fills in the end-of-level results screen and moves the player on from it. UpdateValues copies
 * pearl, bonus, total, level and time figures from PpPlayerInfo and UiPushToolbar into child text
 * items that the lazy properties find by name and cache. It then calls UpdateSDStatus, which picks
 * the sand dollar frames, a status line and a voice clip. While the screen is visible and enabled,
 * releasing A runs ShowCompleteDialog, which totals sand dollars over every level.
 * ShowCompleteDialog either hands RestartGame to the completion dialog as a callback or calls it
 * directly, and RestartGame reopens UiPpSelectLevel in short-help mode.
 */
using UnityEngine;

public class UiPpNextLevel : UiInterface
{	    
    #region PRIVATE MEMBERS	
	private DisplayTextFlag mDisplayType;
    private UiText mScoreText;
    private UiText mBonusPointText;
    private UiItem mUiTotalPointsText;
    private UiText mUiLevelText;
    private UiItem mUiTimeText;
    private UiItem mUiNextLevel;
    private UiItem mUiDisplayText;
    private UiItem mUiSDStatus;
    
    private UiAnim2D mUiGoldSandDollar;
    private UiItem mUiGDCount;
    
    private UiAnim2D mUiWhiteSandDollar;
    private UiItem mUiWDCount;
    #endregion
    
    #region PUBLIC VARIABLES
    /// <summary>
    /// ShowCompleteDialog treats a colour as complete when its total across all levels is at or
    /// above this threshold; reaching either threshold is enough to show the completion dialog.
    /// </summary>
    public int _MaxWhiteDollars = 60;
    public int _MaxGoldDollars = 30;
    #endregion
	
    #region PROPERTIES    
    /// <summary>
    /// Resolves NumPearlsPts under TxtPearls and caches it. While TxtPearls is missing it returns
    /// null and tries again on the next access, which is why UpdateValues null-checks each of these
    /// properties.
    /// </summary>
    UiText pScoreText
    {
        get 
        {            
            if(mScoreText == null)
            {
                UiText lUiText = FindItem("TxtPearls") as UiText;
                
                if(lUiText == null)
                    return null;

                mScoreText = lUiText.FindChildItem("NumPearlsPts") as UiText;
            }            

            return mScoreText;
        }
    }

    UiText pBonusPointText
    {
        get 
        {            
            if(mBonusPointText == null)
            {
                UiText lUiText = FindItem("TxtBonus") as UiText;
                
                if(lUiText == null)
                    return null;

                mBonusPointText = lUiText.FindChildItem("NumBonusPts") as UiText;
            }            

            return mBonusPointText;
        }
    }

    /// <summary>
    /// Same lookup pattern, but the child is kept as a plain UiItem because only SetText is called
    /// on it.
    /// </summary>
    UiItem pUiTotalPointsText
    {
        get
        {
            if (mUiTotalPointsText == null)
            {
                UiItem lUiText = FindItem("TxtTotal");

                if (lUiText == null)
                    return null;

                mUiTotalPointsText = lUiText.FindChildItem("NumTotalPts") as UiItem;
            }

            return mUiTotalPointsText;
        }
    }

    UiText pUiLevelText
    {
        get
        {
            if (mUiLevelText == null)
            {
                UiText lUiText = FindItem("TxtLevel") as UiText;

                if (lUiText == null)
                    return null;

                mUiLevelText = lUiText.FindChildItem("NumLevel") as UiText;
            }

            return mUiLevelText;
        }
    }

    UiItem pUiTimeText
    {
        get
        {
            if(mUiTimeText == null)
            {
                UiItem lItem = FindItem("TxtTime");

                if (lItem == null)
                    return null;

                mUiTimeText = lItem.FindChildItem("NumTime");
            }

            return mUiTimeText;
        }
    }
    
    /// <summary>
    /// LevelNum holds the next level number and is also the parent of the TxtNextLevel caption.
    /// </summary>
    UiItem pUiNextLevel
    {
        get 
        {
            if (mUiNextLevel == null)
            {
                mUiNextLevel = FindItem("LevelNum");
            }

            return mUiNextLevel;
        }
    }

    /// <summary>
    /// Looks TxtNextLevel up under LevelNum again on every access and overwrites the field; returns
    /// null whenever LevelNum is missing.
    /// </summary>
    UiItem pUiDisplayText
    {
        get 
        {
            if (pUiNextLevel == null)
                return null;

            mUiDisplayText = pUiNextLevel.FindChildItem("TxtNextLevel");

            return mUiDisplayText;
        }
    }
    
    UiItem pUiSDStatus
    {
        get 
        {
            if(mUiSDStatus == null)
            {
                mUiSDStatus = FindItem("TxtSDStatus");
            }

            return mUiSDStatus;
        }
    }
    
    UiAnim2D pUiGoldSandDollar
    {
    	get
    	{
    		if(mUiGoldSandDollar == null)
    		{
    			mUiGoldSandDollar = FindItem("AniSandDollarGold") as UiAnim2D;
    		}
    		
    		return mUiGoldSandDollar;
    	}
    }
    
    /// <summary>
    /// Resolves TxtTotalNum under the gold animation; pUiGoldSandDollar is dereferenced without a
    /// check, so it must resolve first.
    /// </summary>
    UiItem pUiGDCount
    {
    	get
    	{
    		if(mUiGDCount == null)
    		{
    			mUiGDCount = pUiGoldSandDollar.FindChildItem("TxtTotalNum");
    		}
    		
    		return mUiGDCount;
    	}
    }
    
    UiAnim2D pUiWhiteSandDollar
    {
    	get
    	{
    		if(mUiWhiteSandDollar == null)
    		{
    			mUiWhiteSandDollar = FindItem("AniSandDollarWhite") as UiAnim2D;
    		}
    		
    		return mUiWhiteSandDollar;
    	}
    }
    
    UiItem pUiWDCount
    {
    	get
    	{
    		if(mUiWDCount == null)
    		{
    			mUiWDCount = pUiWhiteSandDollar.FindChildItem("TxtTotalNum");
    		}
    		
    		return mUiWDCount;
    	}
    }	
    #endregion

    #region UNITY CALLBACK FUNCTIONS

    /// <summary>
    /// Music is lowered to 0.3 while this screen is enabled, and OnDisable sets it back to 1.
    /// </summary>
    void OnEnable()
    {
        SnChannel.SetVolumeForPool(0.3f, "Music_Pool");
        UiPushToolbar _pushToolBar = (UiPushToolbar)GameObject.Find("PfUiToolbar").GetComponent("UiPushToolbar");
    }

    void OnDisable()
    {
        SnChannel.SetVolumeForPool(1f, "Music_Pool");
    }
	    
    /// <summary>
    /// Go disables this screen, pauses the game and reopens level select with pIsShortHelp set,
    /// which stops UiPpSelectLevel.OnSnEvent from chaining its intro and help clips. The flag is
    /// set before the screen is enabled, so it is in place as soon as that screen becomes active.
    /// </summary>
    public override void ProcessClicked(UiItem item)
    {
        if (item.GetName() == "GoBtn")
        {
            enabled = false;
            PpLevelInfo li = UiPushToolbar.pInstance.mCurrentLevelGroup.GetComponent(typeof(PpLevelInfo)) as PpLevelInfo;
        
            UiPushToolbar.pInstance.PauseGame();

            UiPpSelectLevel.pInstance.pIsShortHelp = true;
            UiPpSelectLevel.pInstance.enabled = true;
        }
       
    }
    
    
    /// <summary>
    /// Stops any voice clip in VO_Pool before playing the new one, so result lines do not overlap;
    /// a null clip leaves whatever is playing untouched.
    /// </summary>
    private void PlayResultVO(AudioClip iResultVO)
	{
		if(iResultVO == null)
			return;
			
		SnChannel.StopPool("VO_Pool");
		
		SnChannel.Play(iResultVO,"VO_Pool", true);
	}
    #region UPDATE

    /// <summary>
    /// Bit masks with white in bit 0 and gold in bit 1, so BOTH is their OR. The FIRSTTIME values
    /// are compared against sdState and the plain ones against sdEarnedState.
    /// </summary>
    private const uint WHITE_SD = 0x1;
    private const uint GOLD_SD  = 0x2;
    private const uint BOTH_SD  = 0x3;

    private const uint FIRSTTIME_WSD = 0x1;
    private const uint FIRSTTIME_GSD = 0x2;
    private const uint FIRSTTIME_BOTH = 0x3;

    [SerializeField]
    public AudioClip _EarnedBothSD;
    [SerializeField]
    public AudioClip _EarnedGSD;
    [SerializeField]
    public AudioClip _AlreadyEarnedBothSD;
    [SerializeField]
    public AudioClip _EarnedWSD;
    [SerializeField]
    public AudioClip _TryEarnGSD;
    [SerializeField]
    public AudioClip _DidntEarnSD;
	
    /// <summary>
    /// Each colour earned in the current PpLevelInfo sets its bit in sdState. If the reward
    /// system's count for that colour and level is zero or less, it also sets the bit in
    /// sdEarnedState. Example: both colours earned, white count 2 and gold count 0 give sdState 0x3
    /// and sdEarnedState 0x2. That selects the GOLD_SD case, so only the gold count is shown and
    /// the gold message and clip play.
    /// </summary>
    private void UpdateSDStatus()
    {
        // Starts from frame 0 with the counts hidden; the branches below switch on frame 1 and the
        // counts for whatever applies.
        pUiWhiteSandDollar.Play(0);
        pUiGoldSandDollar.Play(0);

        pUiWDCount.SetVisibility(false);
        pUiGDCount.SetVisibility(false);

        int wdCount = UiPushToolbar.pInstance.pRewardSystemScript.GetWDCount(UiPushToolbar.pInstance._CurrentLevel);
        int gdCount = UiPushToolbar.pInstance.pRewardSystemScript.GetGDCount(UiPushToolbar.pInstance._CurrentLevel);

        PpLevelInfo li = UiPushToolbar.pInstance.mCurrentLevelGroup.GetComponent(typeof(PpLevelInfo)) as PpLevelInfo;

        uint sdState = 0x0;
        uint sdEarnedState = 0x0;

        if (wdCount <= 0)
        {
            if (li.pIsWhiteSandDollarEarned)
            {
                sdState |= FIRSTTIME_WSD;
                sdEarnedState |= WHITE_SD;
            }
        }
        else
        {
            if(li.pIsWhiteSandDollarEarned)
                sdState |= FIRSTTIME_WSD;
        }

        if (gdCount <= 0)
        {
            if (li.pIsGoldSandDollarEarned)
            {
                sdState |= FIRSTTIME_GSD;
                sdEarnedState |= GOLD_SD;
            }
        }
        else
        {
            if(li.pIsGoldSandDollarEarned)
                sdState |= FIRSTTIME_GSD;
        }
        
        
        // Both colours were earned in this level, so both animations show frame 1; sdEarnedState
        // then decides which counts show and which message plays.
        if(sdState == FIRSTTIME_BOTH)
        {
            pUiWhiteSandDollar.Play(1);
            pUiGoldSandDollar.Play(1);

            switch(sdEarnedState)
            {                
                case BOTH_SD:
                    pUiWDCount.SetVisibility(true);
                    pUiGDCount.SetVisibility(true);
                    pUiSDStatus.SetText("Well done! You earned both sand dollars!");
                    PlayResultVO(_EarnedBothSD);
                    break;

                case GOLD_SD:
                    pUiGDCount.SetVisibility(true);
                    pUiWDCount.SetVisibility(false);
                    pUiSDStatus.SetText("You earned a gold sand dollar!");
                    PlayResultVO(_EarnedGSD);
                    break;

                // Both colours were earned but both counts were already above zero, so nothing is
                // newly counted and both labels stay hidden.
                case 0x0:
                    pUiWDCount.SetVisibility(false);
                    pUiGDCount.SetVisibility(false);
                    pUiSDStatus.SetText("You already earned the sand dollars.");
                    PlayResultVO(_AlreadyEarnedBothSD);
                    break;
            }
        }
        else if(sdState == FIRSTTIME_WSD)
        {            
            // Only white was earned here. Its count shows only when it is newly counted; otherwise
            // the player is prompted toward gold.
            pUiWhiteSandDollar.Play(1);
            pUiGoldSandDollar.Play(0);

            if(sdEarnedState == WHITE_SD)
            {
                pUiWDCount.SetVisibility(true);
                pUiGDCount.SetVisibility(false);
                pUiSDStatus.SetText("You earned a white sand dollar!");
                PlayResultVO(_EarnedWSD);
            }
            else
            {
                pUiWDCount.SetVisibility(false);
                pUiGDCount.SetVisibility(false);
                pUiSDStatus.SetText("Try to earn the gold sand dollar.");
                PlayResultVO(_TryEarnGSD);
            }
                    
        }
        else if(sdState == FIRSTTIME_GSD)
        {
        }
        else
        {
            pUiWhiteSandDollar.Play(0);
            pUiGoldSandDollar.Play(0);

            pUiWDCount.SetVisibility(false);
            pUiGDCount.SetVisibility(false);
            pUiSDStatus.SetText("You didn't earn a sand dollar.");
            PlayResultVO(_DidntEarnSD);
        }

        // The labels show the toolbar's increment factors, not reward system totals, and 0 for a
        // colour not earned in this level.
        int sdCountW = 0;
        int sdCountG = 0;

        if (li.pIsGoldSandDollarEarned)
            sdCountG = UiPushToolbar.pInstance._GDIncrementFactor;

        if (li.pIsWhiteSandDollarEarned)
            sdCountW = UiPushToolbar.pInstance._WDIncrementFactor;
        
        // Looked up again with a null check instead of through pUiGDCount. The text is set even
        // when the branches above hid the label.
        UiItem lTextItem = pUiGoldSandDollar.FindChildItem("TxtTotalNum");
        
        if(lTextItem != null)
        {
        	lTextItem.SetText(sdCountG.ToString());
        }
        
        lTextItem = pUiWhiteSandDollar.FindChildItem("TxtTotalNum");
        
        if(lTextItem != null)
        {
        	lTextItem.SetText(sdCountW.ToString());
        }
    }

    /// <summary>
    /// Refreshes every result field from the shared player and toolbar state, skipping any item
    /// that cannot be found, and finishes with the sand dollar status.
    /// </summary>
    public void UpdateValues(DisplayTextFlag iDisplayTextFlag, string textToDisplay)
    {
        if (pScoreText != null)
        {
            pScoreText.SetText(PpPlayerInfo.pInstance.pScore.pPearlCount.ToString());
        }

        if (pBonusPointText != null)
        {
            pBonusPointText.SetText(PpPlayerInfo.pInstance.pScore.pBonusPoint.ToString());
        }

        if (pUiTotalPointsText != null)
        {
            pUiTotalPointsText.SetText(PpPlayerInfo.pInstance.pScore.pPoints.ToString());
        }

        if (pUiLevelText != null)
        {
            // _CurrentLevel is zero-based, so index 0 is shown as 1.
            pUiLevelText.SetText((UiPushToolbar.pInstance._CurrentLevel + 1).ToString());
        }

        if (pUiTimeText != null)
        {
            pUiTimeText.SetText(PpResource.ConvertSecToMinute(UiPushToolbar.pInstance.pTimeTaken));
        }
                
        mDisplayType = iDisplayTextFlag;

        if (pUiDisplayText != null)
        {
            pUiDisplayText.SetText(textToDisplay);

            // Only NEXT_LEVEL shows a following level number, _CurrentLevel + 2 (index 0 shows 2);
            // any other flag blanks it.
            if (iDisplayTextFlag == DisplayTextFlag.NEXT_LEVEL)
            {
                pUiNextLevel.SetText((UiPushToolbar.pInstance._CurrentLevel + 2).ToString());
            }
            else
            {
                pUiNextLevel.SetText(string.Empty);
            }
        }

        UpdateSDStatus();
    }

    const WiiButton WII_BUTTON = WiiButton.A;
    /// <summary>
    /// Polls for the continue input only while the screen is visible, enabled and not paused. It
    /// also skips frames in which a click was already processed, so one press is not handled twice.
    /// </summary>
    void Update()
    {
        base.Update();

        if (_Visible == false)
            return;

        WiiRemote lWiiState = WiiInput.GetControllerState(0);

        if ((mClickProcessedFrame != Time.frameCount) && enabled && (WiiFrameUpdate.pIsGamePaused == false))
        {
            if (Input.GetKeyUp(KeyCode.A) || lWiiState.GetButtonUp(WII_BUTTON))
            {
                // Marks the frame as used, clears Unity's input state so the same release is not
                // read again this frame, silences the voice clip and disables the screen before
                // the dialog logic runs.
                MarkInputProcessed();
                Input.ResetInputAxes();
                SnChannel.StopPool("VO_Pool");
                enabled = false;
                
                ShowCompleteDialog();
            }
        }

    }
    #endregion
	#endregion private functions	
	#region PRIVATE FUNCTIONS
	
	/// <summary>
	/// Same sequence as the Go button; it is passed to the completion dialog as its callback, or
	/// called directly when nothing is complete.
	/// </summary>
	private void RestartGame()
	{
		enabled = false;

        PpLevelInfo li = UiPushToolbar.pInstance.mCurrentLevelGroup.GetComponent(typeof(PpLevelInfo)) as PpLevelInfo;

        UiPushToolbar.pInstance.PauseGame();

        UiPpSelectLevel.pInstance.pIsShortHelp = true;
        UiPpSelectLevel.pInstance.enabled = true;        
	}
	
	/// <summary>
	/// Totals the reward system's white and gold counts over every level and compares them with
	/// _MaxWhiteDollars and _MaxGoldDollars. Example with the defaults: 60 white and 12 gold make
	/// wdComplete true, so the dialog is shown.
	/// </summary>
	private void ShowCompleteDialog()
	{
        int wdCount = 0;
        int gdCount = 0;
        bool wdComplete = false;
        bool gdComplete = false;

        for (int i = 0; i < PpLevelInfo.pLevelCount; ++i)
        {
            wdCount += UiPushToolbar.pInstance.pRewardSystemScript.GetWDCount(i);
            gdCount += UiPushToolbar.pInstance.pRewardSystemScript.GetGDCount(i);
        }

        wdComplete = (wdCount >= _MaxWhiteDollars) ? true:false;
        gdComplete = (gdCount >= _MaxGoldDollars) ? true:false;

        Debug.Log("wdComplete = "+wdComplete + " - gdComplete="+gdComplete);

        GameObject lDialogObject = GameObject.Find("PfCompletionDialog");
        if (lDialogObject != null)
        {
            UiCompletionDialog lUiCompletionDialog = lDialogObject.GetComponent("UiCompletionDialog") as UiCompletionDialog;

            if(lUiCompletionDialog != null)            
            {
                if (wdComplete || gdComplete)
                {
                    // The dialog gets the completion flags plus RestartGame, so the return to
                    // level select waits until the dialog calls back.
                    DelegateClass.FunctionHandler lDelFunction = RestartGame;
                    lUiCompletionDialog.SetCompletion(wdComplete, gdComplete, lDelFunction);
                }
                else
                {
                    //This time also does not complete the game.. Do not show completeion.
                    RestartGame();
                }
            }
        }
	}
	#endregion
	
}
