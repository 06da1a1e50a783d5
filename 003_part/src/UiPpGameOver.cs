/*
 * Runs the end-of-level screen. On enable it turns the music down, shows the level number and
 * finishing time, picks which sand dollar animations, counts, status line and voice clip to show,
 * and disables the radar; on disable the music returns to full volume. Pressing A or clicking
 * RetryBtn closes the screen and opens level selection with pIsShortHelp cleared. UI items are
 * looked up by name on first use and cached in the fields.
 */
using UnityEngine;

public class UiPpGameOver : UiInterface
{
    /// <summary>
    /// Bit flags combined with | in UpdateSDStatus; BOTH_SD is 3.
    /// </summary>
    private const uint WHITE_SD = 1;
    private const uint GOLD_SD = 2;
    private const uint BOTH_SD = (WHITE_SD | GOLD_SD);
    
    private const uint FIRSTTIME_WSD = 1;
    private const uint FIRSTTIME_GSD = 2;
    private const uint FIRSTTIME_BOTH = (FIRSTTIME_WSD | FIRSTTIME_GSD);
    
    public AudioClip _EarnedBothSD;
    public AudioClip _EarnedGSD;
	public AudioClip _AlreadyEarnedBothSD;
    public AudioClip _EarnedWSD;
    public AudioClip _TryEarnGSD;
    public AudioClip _DidntEarnSD;

    private UiAnim2D mUiGoldSandDollar;
    private UiItem mUiGDCount;

    private UiAnim2D mUiWhiteSandDollar;
    private UiItem mUiWDCount;
    private UiItem mUiSDStatus;

    private UiAnim2D pUiGoldSandDollar
    {
        get
        {
            if (mUiGoldSandDollar == null)
            {
                mUiGoldSandDollar = (UiAnim2D)FindItem("AniSandDollarGold");
            }
            return mUiGoldSandDollar;
        }
    }

    private UiItem pUiGDCount
    {
        get
        {
           if (mUiGDCount == null)
            {
               // Depends on the gold animation item, so the count is looked up inside it rather
               // than across the whole screen.
               mUiGDCount = pUiGoldSandDollar.FindChildItem("TxtTotalNum");
            }
            return mUiGDCount;
        }
    }


    private UiAnim2D pUiWhiteSandDollar
    {
        get
        {
            if (mUiWhiteSandDollar == null)
            {
                mUiWhiteSandDollar = (UiAnim2D)FindItem("AniSandDollarWhite");
            }
            return mUiWhiteSandDollar;
        }
    }

    private UiItem pUiWDCount
    {
        get
        {
            if (mUiWDCount == null)
            {
                mUiWDCount = pUiWhiteSandDollar.FindChildItem("TxtTotalNum");
            }
            return mUiWDCount;
        }
    }

    private UiItem pUiSDStatus
    {
        get
        {
            if (mUiSDStatus == null)
            {
                mUiSDStatus = FindItem("TxtSDStatus");
            }
            return mUiSDStatus;
        }
    }
	
    private void PlayResultVO(AudioClip iResultVO)
    {
        if (iResultVO == null) 
            return;
        
        // Stopping the pool first keeps a new result clip from overlapping one still playing.
        SnChannel.StopPool("VO_Pool");
        SnChannel.Play(iResultVO, "VO_Pool", true);  
    }   
    
    private void OnEnable()
    {
        SnChannel.SetVolumeForPool(0.3f, "Music_Pool");
        UiText lLevelText = (UiText)FindItem("LevelNum");
	    UiPushToolbar lToolbarScript = (UiPushToolbar)GameObject.Find("PfUiToolbar").GetComponent("UiPushToolbar");
	    // _CurrentLevel is shown plus one, so index 0 reads as level 1.
	    string lNum = (lToolbarScript._CurrentLevel+1).ToString();
        lLevelText.SetText(lNum);

        ShowScore();
        // UpdateSDStatus first resets the animations and hides the counts itself, so a reopened
        // screen starts from a known state.
        UpdateSDStatus();

        // The radar is turned off only if the toolbar has one.
        if (UiPushToolbar.pInstance.pRadarScript)
        {
            UiPushToolbar.pInstance.pRadarScript.enabled = false;
        }
    }

    private void OnDisable()
    {
        SnChannel.SetVolumeForPool(1.0f, "Music_Pool");
    }
	
    private void SetMessage(string iMessage)
    {
        if (iMessage == null) return;
        
        // Message 
        UiItem lTxt = FindItem("TxtFinished");
        lTxt.SetText(iMessage);
    }

    public static void ShowDialog(string iMessage)
    {
        UiPpGameOver lGameOverDialog = (UiPpGameOver)GameObject.Find("PfUiGameOver").GetComponent("UiPpGameOver");
        lGameOverDialog.enabled = true;
    }

    private void ShowScore()
    {
        UiItem lTotalUi = FindItem("TxtTotal");
        if (lTotalUi == null)
            return;

        UiItem lTotal = lTotalUi.FindChildItem("NumTotalPts");
        // One second is taken off pTimeTaken before formatting; for example, 61.4 becomes 60.4 and
        // shows as "01:00".
        lTotal.SetText(PpResource.ConvertSecToMinute(UiPushToolbar.pInstance.pTimeTaken - 1.0f));
    }

    public override void ProcessClicked(UiItem item)
    {
        switch (item.GetName())
        {
            case "RetryBtn":
                enabled = false;
                // Clicking RetryBtn does the same hand-off as pressing A in Update, without the
                // input and voice cleanup.
                UiPpSelectLevel.pInstance.pIsShortHelp = false;
                UiPpSelectLevel.pInstance.enabled = true;

                break;
        }
    }

    void Update()
    {
        base.Update();

        if (!_Visible)
            return;

        // The A handling below runs only if mClickProcessedFrame differs from the current frame
        // count and the game isn't paused; keyboard A and controller 0's A button both count.
        WiiRemote lControllerState = WiiInput.GetControllerState(0);
        // one button
        if (mClickProcessedFrame != Time.frameCount && base.enabled && !WiiFrameUpdate.pIsGamePaused)
        {
            // one button
            if (Input.GetKeyUp(KeyCode.A) || lControllerState.GetButtonUp(WiiButton.A))
            {
                MarkInputProcessed();
                // Clearing input axes keeps the same A release from being read by other scripts in
                // this frame.
                Input.ResetInputAxes();

                // Voice is cut before the screen closes so a result clip doesn't carry on into
                // level selection.
                SnChannel.StopPool("VO_Pool");
                enabled = false;

                UiPpSelectLevel.pInstance.pIsShortHelp = false;                
                UiPpSelectLevel.pInstance.enabled = true;
            }
        }
    }

    private void UpdateSDStatus()
    {
        pUiWhiteSandDollar.Play(0, -1, 1.0f);
        pUiGoldSandDollar.Play(0, -1, 1.0f);

        pUiWDCount.SetVisibility(false);
        pUiGDCount.SetVisibility(false);

        int lWDCount = UiPushToolbar.pInstance.pRewardSystemScript.GetWDCount(UiPushToolbar.pInstance._CurrentLevel);
        int lGDCount = UiPushToolbar.pInstance.pRewardSystemScript.GetGDCount(UiPushToolbar.pInstance._CurrentLevel);

        PpLevelInfo lLevelInfoScript = UiPushToolbar.pInstance.mCurrentLevelGroup.GetComponent(typeof(PpLevelInfo)) as PpLevelInfo;

        // lSDEarnedCondition marks a sand dollar as held, either from an earlier run (a positive
        // reward count) or from this one; lTrueEarned marks only those newly earned while the
        // reward count was zero.
        uint lSDEarnedCondition = 0;
        uint lTrueEarned = 0;

        if (lWDCount <= 0)
        {
            // this is so because WD is earned and asigned to the levelinfo only 
            // at the end of the game, unlike for GD which you can reacquire
            if (lLevelInfoScript.pIsWhiteSandDollarEarned)
            {
                lSDEarnedCondition |= WHITE_SD;
                lTrueEarned |= WHITE_SD;
            }

        }
        else
        {
            lSDEarnedCondition |= WHITE_SD;
        }
        
        if (lGDCount <= 0)
        {
            if (lLevelInfoScript.pIsGoldSandDollarEarned)
            {
                lSDEarnedCondition |= GOLD_SD;
                lTrueEarned |= GOLD_SD;
            }
        }
        else
        {
            lSDEarnedCondition |= GOLD_SD;
        }

        // Traced: a white count of 0 with the level flag set and a gold count of 2 give condition
        // 3 and lTrueEarned 1, which lands in the empty white-only branch below; both animations
        // still get Play(1, ...) while the counts stay hidden and no status or voice changes.
        if (lSDEarnedCondition == BOTH_SD)
        {
            pUiWhiteSandDollar.Play(1, -1, 1.0f);
            pUiGoldSandDollar.Play(1, -1, 1.0f);

            if (lTrueEarned == BOTH_SD)
            {
                pUiWDCount.SetVisibility(true);
                pUiGDCount.SetVisibility(true);

                pUiSDStatus.SetText("Well done! you earned both sand dollars!");
                PlayResultVO(_EarnedBothSD);
            }
            else if (lTrueEarned == GOLD_SD)
            {
                pUiGDCount.SetVisibility(true);
                pUiWDCount.SetVisibility(false);

                pUiSDStatus.SetText("You earned a gold sand dollar!");
                PlayResultVO(_EarnedGSD);
            }
            else if (lTrueEarned == WHITE_SD)
            {
                // do nothing!
            }
            else
            {
                // Both held but neither new: the counts stay hidden and the already-earned clip
                // plays.
                pUiWDCount.SetVisibility(false);
                pUiGDCount.SetVisibility(false);
				
                pUiSDStatus.SetText("You already earned the sand dollars.");
                PlayResultVO(_AlreadyEarnedBothSD);
            }

        }
        else if (lSDEarnedCondition == WHITE_SD)
        {
            pUiWhiteSandDollar.Play(1, -1, 1.0f);
            pUiGoldSandDollar.Play(0, -1, 1.0f);

            if (lTrueEarned == WHITE_SD)
            {
                pUiWDCount.SetVisibility(true);
                pUiGDCount.SetVisibility(false);

                pUiSDStatus.SetText("You earned a white sand dollar!");
                PlayResultVO(_EarnedWSD);
            }
            else
            {
                // White held from before with no gold: the counts stay hidden and the player is
                // prompted to go for gold.
                pUiWDCount.SetVisibility(false);
                pUiGDCount.SetVisibility(false);

                pUiSDStatus.SetText("Try to earn the gold sand dollar.");
                PlayResultVO(_TryEarnGSD);
            }

        }
        else if (lSDEarnedCondition == GOLD_SD)
        {
            // do nothing!
        }
        else
        {
            // Neither held: both animations return to Play(0, ...), repeating the reset at the top
            // of the method.
            pUiWhiteSandDollar.Play(0, -1, 1.0f);
            pUiGoldSandDollar.Play(0, -1, 1.0f);

            pUiWDCount.SetVisibility(false);
            pUiGDCount.SetVisibility(false);

            pUiSDStatus.SetText("You didn't earn a sand dollar.");
            PlayResultVO(_DidntEarnSD);
        }

        // The counts shown come from the toolbar's increment factors, not the reward system
        // totals, and stay 0 for any sand dollar the level flags don't mark as earned.
        int lCurrentWDCount = 0;
        int lCurrentGDCount = 0;

        // now show the actual values

        if (lLevelInfoScript.pIsGoldSandDollarEarned)
        {
            lCurrentGDCount = UiPushToolbar.pInstance._GDIncrementFactor;
        }


        if (lLevelInfoScript.pIsWhiteSandDollarEarned)
        {
            lCurrentWDCount = UiPushToolbar.pInstance._WDIncrementFactor;
        }

        // Looked up again rather than through the cached count properties; a missing item just
        // skips the text.
        UiItem lSDCount = pUiGoldSandDollar.FindChildItem("TxtTotalNum");
        if (lSDCount != null)
        {
            lSDCount.SetText(lCurrentGDCount.ToString());
        }

        lSDCount = pUiWhiteSandDollar.FindChildItem("TxtTotalNum");
        if (lSDCount != null)
        {
            lSDCount.SetText(lCurrentWDCount.ToString());
        }

    }
}
