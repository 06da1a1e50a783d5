/*
 * Drives the end-of-round panel. Initialize hides and disables the OK button, so Update's A-key or
 * Wii A release is the path on screen. That path plays the sand dollar animations and calls
 * ShowCompleteDialog, which ends the game or hands the ending to a completion dialog, depending on
 * reward counts.
 */
using UnityEngine;
using System;

public class UiJetpackGameRound : UiInterface
{
	[System.NonSerialized] public JetpackGame mJetpackGame;
	
	[System.Serializable]
	public class RewardMessageParams
	{
		public AudioClip _VO;
		public string text;
	};
	
	public RewardMessageParams _RewardMsgWhiteSandDollar;
	public RewardMessageParams _RewardMsgWhiteAgain;
	public RewardMessageParams _RewardMsgGoldSandDollar;
	public RewardMessageParams _RewardMsgGoldAgain;
	public RewardMessageParams _RewardMsgWhiteAndGoldSandollar;
	public RewardMessageParams _RewardMsgNoSandDollars;
	
	public override void Initialize()
	{
		base.Initialize();
		
		UiItem btn = FindItem("OKBtn");
		if( btn != null )
		{
			btn.SetVisibility( false );
			btn.Disable();
		}
	}
	
	
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		string itemName = item.GetName();
		if (itemName == "OKBtn")
		{			
			mJetpackGame.EndGame();
		}
	}
	
	public override void Update()
	{
		base.Update();
		
		if (!_Visible) return;
		
		
		WiiRemote wii = WiiInput.GetControllerState(0);
		// Skips frames whose input a click already handled. Marking the frame and resetting the
		// axes keep the same A release from being acted on again.
		if (UiInterface.mClickProcessedFrame != Time.frameCount && !WiiFrameUpdate.pIsGamePaused && _Visible)
		{
			if( Input.GetKeyUp(KeyCode.A) || wii.GetButtonUp(WiiButton.A) )
			{
				UiInterface.MarkInputProcessed();			
				
				Input.ResetInputAxes();

				UiAnim2D whiteAnim = (UiAnim2D)FindItem("AniSandDollarWhite");
				UiAnim2D goldAnim = (UiAnim2D)FindItem("AniSandDollarGold");
				
				if (whiteAnim != null)
				{
					whiteAnim.Play();
					// Each animation is started and then ticked once right away.
					whiteAnim.Update();
				}
				if (goldAnim != null)
				{
					goldAnim.Play();
					goldAnim.Update();
				}
				
				ShowCompleteDialog();
			}
		}
	}

	void ShowCompleteDialog()
	{
		int curSandDollar = 0;
		int curSandDollarGold = 0;
		bool activateWhiteDollarDialog = false;
		bool activateGDDialog = false;
		GameObject rewardSysObj = (GameObject)GameObject.Find ("PfRewardSystem");
		
		// If PfRewardSystem is not found, the method does nothing and the game is not ended here.
		if (rewardSysObj != null)
		{
			RewardSystem rewardInfo = rewardSysObj.GetComponent("RewardSystem") as RewardSystem;
			// A flag is true once the current count has reached the max: 5 of 5 white gives true,
			// 4 of 5 gives false.
			activateWhiteDollarDialog = (rewardInfo.GetCurrentWDCount() < rewardInfo.GetMaxWDCount()) ? false : true;
			activateGDDialog = (rewardInfo.GetCurrentGDCount() < rewardInfo.GetMaxGDCount()) ? false : true;
			
			GameObject dialObj = (GameObject)GameObject.Find ("PfCompletionDialog");
			if(dialObj != null)
			{
				UiCompletionDialog dialog = dialObj.GetComponent("UiCompletionDialog") as UiCompletionDialog;
				if(dialog != null)
				{
					if (activateWhiteDollarDialog || activateGDDialog)
					{
						// The dialog receives EndGame as its OK callback. This panel then disables
						// itself, so its Update stops polling for A.
						DelegateClass.FunctionHandler okHandler = new DelegateClass.FunctionHandler(mJetpackGame.EndGame);
						dialog.SetCompletion (activateWhiteDollarDialog, activateGDDialog, okHandler);
						this.enabled = false;
					}
					else
					{
						mJetpackGame.EndGame();
					}
				}
				else
				{
					// An object found without the dialog component only logs an error and does not
					// end the game.
					Debug.LogError("CompletionDialog Missing");
				}
			}
			else
			{
				// With rewards available but no dialog object, the game ends at once.
				mJetpackGame.EndGame();
			}
		}
	}
}
