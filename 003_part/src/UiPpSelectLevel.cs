/*
 * Runs the level select screen. UiPpSelectLevelMenu.Start calls InitializeMenuItems, which clones
 * one LevelBtn per level with a "Level NN" label. It then marks each button's sand dollars from
 * the reward system, selects pLevelToHighlight or the first level, and scrolls to that level's
 * page. Intro and help voice clips play one after another through OnSnEvent unless pIsShortHelp or
 * bOutOfSelect is set. Go parses the selected label into a zero-based level and starts it through
 * UiPushToolbar, while Back loads a hub scene; UiPpNextLevel re-enables this component to return
 * here.
 */
using System;

using UnityEngine;
/// <summary>
/// Select Level interface for Pearl Push
/// </summary>
public class UiPpSelectLevel : UiInterface
{
	#region public vars
	public AudioClip[]              _LevelMenuSelectionIntro;
    public AudioClip[]              _HelpSFX;

	public AudioClip[]              _RollOverVOs;
	
	#endregion public vars

	#region private vars
	/// <summary>
	/// Set by the first Update, which is also when the background music and the intro clip start.
	/// </summary>
	private bool                    bIntroVOPlayed = false;
    /// <summary>
    /// Raised by Go just before it stops the voice pool, so the STOP event that follows does not
    /// chain the next clip. OnSnEvent clears it after one event, and OnEnable resets it.
    /// </summary>
    private bool                    bOutOfSelect = false;
    /// <summary>
    /// Holds the current help channel, so PlayHelp does not start a second copy while one is still
    /// playing.
    /// </summary>
    private SnChannel               mHelpChanel = null;
    private bool                    mIsShortHelp = false;
	private CoIdleManager           mIdleManager = null;
    private static UiPpSelectLevel  mInstance = null;
    private UiPpSelectLevelMenu     mMenuScript = null;
    private UiItem                  mItemLimits = null;
	/// <summary>
	/// -1, or any value outside 0 to pLevelCount-1, makes UpdateLevelMenuItems select the first
	/// level.
	/// </summary>
	private int						mLevelToHighlight = -1;
	#endregion private vars

	#region public functions
	public bool pIsShortHelp
	{
	    get {return mIsShortHelp;}
	    set {mIsShortHelp = value;}
	}
	public CoIdleManager pIdleManager
    {
        get
        {
            if(mIdleManager == null)
                mIdleManager = GetComponent(typeof(CoIdleManager)) as CoIdleManager;
            
            return mIdleManager;
        }
    }
    
    /// <summary>
    /// Found by object name on first use and cached in a static field. The comparisons with false
    /// use UnityEngine.Object's bool conversion, which is also false for a destroyed object, so a
    /// destroyed instance is looked up again. Returns null while the object is absent.
    /// </summary>
    public static UiPpSelectLevel pInstance
    {   
        get
        {
            if(mInstance == false)
            {
                GameObject lSelectLevel = GameObject.Find("PfUiPpSelectLevel");

                if(lSelectLevel == false)
                    return null;

                mInstance = (UiPpSelectLevel)lSelectLevel.GetComponent(typeof(UiPpSelectLevel));
            }

            return mInstance;
        }
    }

	public int pLevelToHighlight
	{
		get {return mLevelToHighlight;}
		set {mLevelToHighlight = value;}
	}

	private UiPpSelectLevelMenu pMenuScript
    {
        get
        {
            if(mMenuScript == null)
                mMenuScript = GetComponent(typeof(UiPpSelectLevelMenu)) as UiPpSelectLevelMenu;
            
            return mMenuScript;
        }
    }

	/// <summary>
	/// TxtLevelSet under LevelSelectBkg shows the current page's level range; it is cached once
	/// found.
	/// </summary>
	private UiItem pItemLimits
	{
	    get
	    {
	        if (mItemLimits == null)
	        {
	            UiItem lUiBkg = FindItem("LevelSelectBkg");
                
                if (lUiBkg == null)
                    return null;

                mItemLimits = lUiBkg.FindChildItem("TxtLevelSet");
	        }

	        return mItemLimits;
	    }
	}

    /// <summary>
    /// Ignores a missing menu and out-of-range indices, so callers may pass any number.
    /// </summary>
    public void SetSelectedItem(int iIndex)
    {
    	if(pMenuScript == false || iIndex < 0 || iIndex >= pMenuScript.GetItemCount())
    		return;
    	
    	UiItem lItem = pMenuScript.FindItemAt(iIndex);
    	
    	if(lItem == null)
    		return;
    	
    	pMenuScript.SetSelectedItem(pMenuScript.FindItemAt(iIndex));
    }
    
    /// <summary>
    /// Initializes the interface items using the loaded library.
    /// </summary>
    public void InitializeMenuItems()
    {
        // The list is rebuilt from scratch, and ClearItems runs first so repeated calls do not
        // stack buttons.
        if(pMenuScript == false)
            return;

        UiItem lUiItem = null;
        
        pMenuScript.ClearItems();
        
        PpLevelInfo li = null;
        for(int i = 0; i < PpLevelInfo.pLevelCount; i++)
        {
            // Each button is a copy of the LevelBtn template; when the toolbar is missing, the
            // copy is neither labelled nor added.
            lUiItem = pMenuScript.DuplicateItem("LevelBtn");
            
            if(UiPushToolbar.pInstance == false)
                continue;
            
            // D2 keeps two digits (index 4 gives "Level 05"), and GetLevelNumber relies on this
            // because it reads the last two characters. _RollOverVOs is indexed by level, so it
            // needs an entry for every level.
            lUiItem.SetText("Level " + (i + 1).ToString("D2"));
            lUiItem.SetVisibility(true);
            
            //Set roll over sounds.
            if(_RollOverVOs[i] != null)
            	lUiItem.SetToolTipSound(_RollOverVOs[i],"VO_Pool",-5);

            pMenuScript.AddItem(lUiItem);
        }
        
        UpdateLevelMenuItems();
        
        SetPageLimits();
    }

    /// <summary>
    /// Plays only the first help clip, and only when no help channel exists or the last one has
    /// finished; OnSnEvent chains the remaining _HelpSFX clips.
    /// </summary>
    void PlayHelp()
    {
    
        if(_HelpSFX == null)
            return;
        
        if(_HelpSFX.Length <= 0)
            return;
        
        if(_HelpSFX[0] == null)
            return;

        if(mHelpChanel == null)
        {    
            mHelpChanel = SnChannel.Play(_HelpSFX[0],"VO_Pool",0,true,gameObject) as SnChannel;    
            return;
        }

        if(mHelpChanel.pIsPlaying == false)
        {
            mHelpChanel = SnChannel.Play(_HelpSFX[0],"VO_Pool",0,true,gameObject) as SnChannel;
        }
        
    }
    #endregion public functions

	#region private functions
	
    /// <summary>
    /// Updates display based upon visitation state.
    /// </summary>
    private void UpdateLevelMenuItems()
    {
        int lLevelToHighlight = -1;
        PpLevelInfo li = null;
        // Levels beyond the menu's item count are skipped. Frame 1 of a button's white or gold
        // animation means the reward system's count for that level is above zero; otherwise frame
        // 0 is shown.
        for(int i = 0; i < PpLevelInfo.pLevelCount; ++i)
        {
            if(pMenuScript.GetItemCount() <= i)
                continue;
            
            UiItem lUiItem = pMenuScript.FindItemAt(i);
            
            if(lUiItem == null)
                continue;
            
            if(UiPushToolbar.pInstance.pRewardSystemScript != null)
            {
                int wdCount = UiPushToolbar.pInstance.pRewardSystemScript.GetWDCount(i);
                int gdCount = UiPushToolbar.pInstance.pRewardSystemScript.GetGDCount(i);

                UiAnim2D lUiAnim = lUiItem.FindChildItem("AniSandDollarWhite") as UiAnim2D;
                if (lUiAnim != null)
                {
                    if (wdCount > 0)
                        lUiAnim.Play(1);
                    else
                        lUiAnim.Play(0);
                }

                lUiAnim = lUiItem.FindChildItem("AniSandDollarGold") as UiAnim2D;
                if (lUiAnim != null)
                {
                    if (gdCount > 0)
                        lUiAnim.Play(1);
                    else
                        lUiAnim.Play(0);
                }
            }
        }

		// The selection goes to pLevelToHighlight only when it is a valid level index, and the
		// page is then scrolled to show it.
		if(pLevelToHighlight >= PpLevelInfo.pLevelCount || pLevelToHighlight < 0)
			SetSelectedItem(0);
		else
			SetSelectedItem(pLevelToHighlight);
            
        ShowSelectedItemMenuScreen();
    }
    
    /// <summary>
    /// The target page is floor(level / items per page), and Scroll receives the current page minus
    /// that value. Example: with 6 items per page, level 13 on page 0 gives floor(2.17) = 2, so
    /// Scroll(-2) is called.
    /// </summary>
    private void ShowSelectedItemMenuScreen()
    {
        UiItem lSelectedItem = pMenuScript.GetSelectedItem();
        
        if(lSelectedItem == null)
            return;
        
        int lLevelNo = GetLevelNumber(lSelectedItem);

        if(lLevelNo < 0)
            return;

        float lNumItemsPerPage = pMenuScript.GetNumItemsPerPage();
        float lLevelNoF = lLevelNo;

		float lPgFactor = lLevelNoF / lNumItemsPerPage;
        lPgFactor = Mathf.Floor(lPgFactor);
       
        pMenuScript.Scroll(pMenuScript.GetCurPageNo() + (-1.0f * lPgFactor) );
        
        SetPageLimits();
    }

    /// <summary>
    /// Treats VOList as a sequence. On END or STOP of one clip it plays the next; on END or STOP of
    /// the last clip it restarts idles. Example for [a, b, c]: the end of a plays b, and the end of
    /// c starts idles. It returns false for other event types, a disabled screen, an unlisted clip
    /// or a null successor.
    /// </summary>
    private bool HandleVOs(SnEvent iSnEvent, AudioClip[] VOList)
    {
        if((iSnEvent.mClip == null) || (enabled == false) || (VOList == null))
            return false;

        if(VOList.Length <= 0)
            return false;

        if((iSnEvent.mType != SnEventType.END) && (iSnEvent.mType != SnEventType.STOP))
            return false;

        if(iSnEvent.mClip == VOList[VOList.Length - 1])
        {
            pIdleManager.StartIdles();
            return true; //we are done with VOs
        }

        for(int i = 0; i < (VOList.Length - 1); ++i)
        {
            if (VOList[i] == null)
                continue; //just in case

            if(iSnEvent.mClip != VOList[i])
                continue;

            if(VOList[i + 1] == null)
                return false;

            SnChannel.Play(VOList[i + 1], "VO_Pool", 0, true, gameObject);

            return true;
        }

        return false;
    }

    /// <summary>
    /// The intro list is tried first and the help list only if the intro did not handle the event;
    /// short-help mode, set by UiPpNextLevel, turns chaining off entirely.
    /// </summary>
    void OnSnEvent(SnEvent iSnEvent)
    {
        if(pIsShortHelp == false && bOutOfSelect == false)
        {
            bool lHandled = HandleVOs(iSnEvent, _LevelMenuSelectionIntro);

            if(lHandled == false)
                lHandled = HandleVOs(iSnEvent, _HelpSFX);
        }

        // bOutOfSelect suppresses exactly one event.
        if(bOutOfSelect == true)
            bOutOfSelect = false;
    }

    /// <summary>
    /// Only the first intro clip starts here; the rest follow through OnSnEvent, and nothing plays
    /// while the screen is disabled.
    /// </summary>
    private void PlayIntroVO()
    {
        if(_LevelMenuSelectionIntro.Length <= 0)
            return;

        if(_LevelMenuSelectionIntro[0] != null && enabled == true)
            SnChannel.Play(_LevelMenuSelectionIntro[0], "VO_Pool", 0, true, gameObject);
    }

    /// <summary>
    /// Each time the screen is re-entered, the toolbar is hidden, the menu refreshed, the player
    /// reset, the radar switched off and idles started.
    /// </summary>
    void OnEnable()
    {
        if(UiPushToolbar.pInstance != false)
        {
            UiPushToolbar.pInstance.ShowToolbar(false);
            UpdateLevelMenuItems();
            UiPushToolbar.pInstance.ResetPlayerPosition();
        }

        // Skipped when the toolbar lookup returned null above.
        if (UiPushToolbar.pInstance != false && UiPushToolbar.pInstance.pRadarScript)
        {
            UiPushToolbar.pInstance.pRadarScript.enabled = false;
        }
        
        bOutOfSelect = false;
        
        pIdleManager.StartIdles();
    }

	// Use this for initialization
	public override void Initialize()
	{
		base.Initialize();
	}
	
	// Use this for initialization
	public void Start () 
    {
        // The reward system is initialised with the level count before UpdateLevelMenuItems reads
        // per-level counts from it; UiPushToolbar.pInstance must exist here.
        if(UiPushToolbar.pInstance.pRewardSystemScript != null)
            UiPushToolbar.pInstance.pRewardSystemScript.Initialize(PpLevelInfo.pLevelCount);

        UiPushToolbar.pInstance.ShowToolbar(false);
        UpdateLevelMenuItems();
		
		RsResourceManager.DestroyLoadScreen();

        pIdleManager.StartIdles();
	}

    /// <summary>
    /// Returns the zero-based level number from the item text,
    /// e.g. "Level 01" returns 0.
    /// </summary>
    private int GetLevelNumber(UiItem iItem)
    {
        // Substring and int.Parse throw on labels shorter than two characters or not ending in
        // digits.
        if(iItem == null)
            return -1;

        string lLevelString = iItem.GetText();
        
        string lNumberString = lLevelString.Substring(lLevelString.Length - 2, 2);
        int lLevelNumber = int.Parse(lNumberString);
        
        return (lLevelNumber - 1);
    }
    
	// Update is called once per frame
	public void Update() 
    {
        base.Update();
        
        // First frame only: music starts and idles stop while the intro plays, and HandleVOs
        // restarts idles after the last intro clip.
        if(bIntroVOPlayed == false)
        {
            bIntroVOPlayed = true;
            UiPushToolbar.pInstance.PlayBackgroundMusic();
            pIdleManager.StopIdles();
            PlayIntroVO();
        }
        
        // A click on a child of a LevelBtn selects the button itself.
        UiItem lUiClicked = GetClickedItem();
        
        if(lUiClicked != null)
        {
            UiItem lUiParent = lUiClicked.GetParentItem();
            
            if(lUiParent != null && lUiParent.GetName() == "LevelBtn")
            {
                pMenuScript.SetSelectedItem(lUiParent);
            }
        }
	}
    
    /// <summary>
    /// Gives the one-based range of the current page; for example, page 1 with 6 items per page
    /// shows "7 to 12".
    /// </summary>
    private void SetPageLimits()
    {
        if(pItemLimits == null)
            return;

        int lLowerLimit = pMenuScript.GetCurPageNo() * pMenuScript.GetNumItemsPerPage() + 1;
        int lUpperLimit = (pMenuScript.GetCurPageNo() + 1) * pMenuScript.GetNumItemsPerPage();
        pItemLimits.SetText(lLowerLimit + " to " + lUpperLimit);
    }
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		// Voice clips are stopped and bOutOfSelect raised first, so the resulting STOP event does
		// not start the next clip. Without a selection or a valid level number, nothing further
		// happens.
		if(item.GetName() == "GoBtn")
		{
			SnChannel.StopPool("VO_Pool");
            bOutOfSelect = true;

			UiItem lItem = pMenuScript.GetSelectedItem();
	        
	        if(lItem == null)
	            return;
	        
	        int lLevelNo = GetLevelNumber(lItem);
	        
	        if(lLevelNo < 0)
	            return;
            
            // Input, the toolbar and the level start, then this screen is made non-interactive and
            // the game resumed. The radar returns only once the Wii tutorial is done, while the
            // radar UI is reset and shown whenever it exists.
            AvAvatar.pInputEnabled = true;
            UiPushToolbar.pInstance.enabled = true;
            UiPushToolbar.pInstance.PlayLevel(lLevelNo);
            pIdleManager.StopIdles();
            
            SetInteractive(false);           
            UiPushToolbar.pInstance.ResumeGame();
                        
            if(UiPushToolbar.pInstance.pRadarScript && UiPushToolbar.pInstance.pIsWiiTutorialDone)
            {
                UiPushToolbar.pInstance.pRadarScript.enabled = true;
                UiPushToolbar.pInstance.pRadarScript.DoReset();
            }
                        
            if(UiPushToolbar.pInstance.pUiRadar != null)
            {
                UiPushToolbar.pInstance.ResetRadarUiItems();
                UiPushToolbar.pInstance.pUiRadar.SetVisibility(true);
            }
				
		}
		else if( item.GetName().Equals("ScrollRtBtn") || item.GetName().Equals("ScrollLtBtn") )
		{
		    // base.ProcessClicked has already run; idles are reset and the range label is updated
		    // for the new page.
		    pIdleManager.ResetIdles();
		    SetPageLimits();
		}
		else if(item.GetName().Equals("HelpBtn"))
        {
            pIdleManager.StopIdles();
            PlayHelp();
        }
        else if(item.GetName() == "BackBtn")
        {
            // Resumes a paused game before leaving, then disables the avatar and this screen. It
            // loads the hub that matches the current scene, with that hub's exit marker as the
            // start location: PearlPush goes to ScubaHub, and any other scene goes to IslandHub.
            pIdleManager.ResetIdles();
            
            if(UiPushToolbar.pInstance.pIsGamePaused == true)
                UiPushToolbar.pInstance.ResumeGame();
            
            AvAvatar.SetActive(false);
            enabled = false;
            
            if (Application.loadedLevelName == "PearlPush")
            {
                AvAvatar.pStartLocation = "PfMarker_SbPearlPushExit";
                RsResourceManager.LoadLevel("ScubaHub");
                pIdleManager.StopIdles();
            }
            else
            {
                AvAvatar.pStartLocation = "PfMarker_IhEggPushExit";
                RsResourceManager.LoadLevel("IslandHub");
                pIdleManager.StopIdles();
            }
        }
	}
	#endregion private functions
}
