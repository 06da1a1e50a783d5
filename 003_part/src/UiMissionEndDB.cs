/*
 * End-of-level dialog that shows title and body text plus white and gold sand-dollar animations
 * with counts, which callers set through SetText and the Display methods. Initialize caches the
 * child items by name, and Start finds the PlatformingGame. While enabled, each Update keeps
 * avatar input switched off, and OnDisable switches it back on. Releasing the A button or the A
 * key closes the dialog and calls PlatformingGame.OnMissionEndClosed.
 */
using UnityEngine;



//-----------------------------------------------------------------------------
// class UiMissionEndDB
// Dialog Box used at the end of levels
//-----------------------------------------------------------------------------
public class UiMissionEndDB : UiInterface
{
	//-----------------------------------------------------------------------------		
	private PlatformingGame mPlatformingGame;
	private UiItem mOKBtn;
	private UiAnim2D mSandDollarWhiteUiItem;
	private UiText mSandDollarWhiteUiText;
	private UiAnim2D mSandDollarGoldUiItem;
	private UiText mSandDollarGoldUiText;
	private UiText mTitleUiText;
	private UiText mBodyUiText;
	
	//------------------------------------------------------------------------------
	public override void Initialize()
	{
		base.Initialize();	

		mOKBtn = FindItem("OKBtn");
		mSandDollarWhiteUiItem = (UiAnim2D)FindItem("AniSandDollarWhite");
		// Both counters are named TxtTotalNum, so each is looked up under its own animation item
		// rather than with FindItem.
		mSandDollarWhiteUiText = (UiText)mSandDollarWhiteUiItem.FindChildItem("TxtTotalNum");
		mSandDollarGoldUiItem = (UiAnim2D)FindItem("AniSandDollarGold");
		mSandDollarGoldUiText = (UiText)mSandDollarGoldUiItem.FindChildItem("TxtTotalNum");
		mTitleUiText = (UiText)FindItem("TxtMissionState");
		mBodyUiText = (UiText)FindItem("TxtTotal");
	}
	
	//-----------------------------------------------------------------------------
	public override void Start()
	{
		base.Start();
		
		mPlatformingGame = (PlatformingGame)GameObject.Find("PfPlatformingGame").GetComponent("PlatformingGame");
	}
	
	//-----------------------------------------------------------------------------
	public override void Update()
	{
		base.Update();
		
		if (WiiInput.GetControllerState(0).GetButtonUp(WiiButton.A) || Input.GetKeyUp(KeyCode.A))
		{
			// Click Processed only accepts 1 input per frame. Adding this will prevent a crash.
			if(!WiiFrameUpdate.pIsGamePaused && mClickProcessedFrame != Time.frameCount)
			{
				MarkInputProcessed();
				// Clears all input axes so the same press is not also read by whatever runs after
				// the dialog closes.
				Input.ResetInputAxes();
				mSandDollarGoldUiItem.SetTexture(null);
				// Setting enabled to false runs OnDisable at once, so avatar input is back on
				// before PlatformingGame handles the close.
				enabled = false;
                // Stops any voice clips playing in VO_Pool, the pool the level menu's rollover
                // clips also use.
                SnChannel.StopPool("VO_Pool");
				mPlatformingGame.OnMissionEndClosed();
			}
		}
		
		// Disable the avatar in case the player hits the enter key
		if(AvAvatar.pInputEnabled == true && enabled == true)
		{
			AvAvatar.pInputEnabled = false;
			AvAvatarController avatarController = (AvAvatarController)AvAvatar.pObject.GetComponent("AvAvatarController");
			// Also clears the avatar's invincibility while the dialog holds input.
			avatarController.pInvincible = false;
		}
	}
	
	//-----------------------------------------------------------------------------	
	public void DisplayWhiteSandDollar(bool bDisplay, bool bDisplayWhiteDollarText, int num)
	{
		mSandDollarWhiteUiItem.Play(0, 0, 0);
		mSandDollarWhiteUiItem.Play(0, 0, 0);
		// When shown, plays animation 1 and shows the count only if bDisplayWhiteDollarText is
		// set; otherwise plays animation 0 and hides the count.
		if(bDisplay)
		{
			Debug.Log("DisplayWhiteSandDollar true");
			mSandDollarWhiteUiItem.Play(1);			
			mSandDollarWhiteUiText.SetVisibility(bDisplayWhiteDollarText);
			mSandDollarWhiteUiText.SetText(num.ToString());
		}
		else
		{
			mSandDollarWhiteUiItem.Play(0);		
			mSandDollarWhiteUiText.SetVisibility(false);
		}
	}
	
	//-----------------------------------------------------------------------------	
	public void DisplayGoldSandDollar(bool bDisplay, bool bDisplayGoldDollarText, int num)
	{
		// Same logic as the white version, without the leading Play(0, 0, 0) calls.
		if(bDisplay)
		{
			Debug.Log("DisplayGoldSandDollar true");
			mSandDollarGoldUiItem.Play(1);
			mSandDollarGoldUiText.SetVisibility(bDisplayGoldDollarText);
			mSandDollarGoldUiText.SetText(num.ToString());
		}
		else
		{
			mSandDollarGoldUiItem.Play(0);		
			mSandDollarGoldUiText.SetVisibility(false);
		}
	}	
	
	//-----------------------------------------------------------------------------	
	public void SetText(string titleText, string bodyText)
	{
		mTitleUiText.SetText(titleText);
		mBodyUiText.SetText(bodyText);
	}
	
	//------------------------------------------------------------------------------
	void OnDisable()
	{
		// Pairs with the lock in Update, so avatar input returns however the dialog gets disabled.
		AvAvatar.pInputEnabled = true;
	}
}
