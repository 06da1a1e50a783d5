/*
 * Closes a roller-squash round. Both the OK button and an A press total the blue and gold sand
 * dollar counts over all reward levels and compare them with the game's maxima. When either
 * maximum is reached, a completion dialog gets EndGame as its callback; otherwise EndGame runs at
 * once. RewardMessageParams pairs a voice clip with a text.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RewardMessageParams
{
	public AudioClip _VO;
	public string text;
}
public class UiBtEndRound : UiInterface 
{

	public RewardMessageParams _RewardMsgBlueandGoldSandollar;
	public RewardMessageParams _RewardMsgBlueSandDollar;
	public RewardMessageParams _RewardMsgGoldSandDollar;
	public RewardMessageParams _RewardMsgBlueAgain;
	public RewardMessageParams _RewardMsgGoldAgain;
	public RewardMessageParams _RewardMsgNoSandDollars;
	public BtRollerSquash _BtRollerSquash = null;
	
	public override void ProcessClicked(UiItem item) 
	{
        Debug.Log("UiBtEndRound ProcessClicked item name: " + item.GetName());
        // While paused the click is dropped, and base handling is skipped too.
        if( WiiFrameUpdate.pIsGamePaused )
		{
			return;
		}

		string name = item.GetName();
		if (name == "OKBtn")
		{
			bool Completion = false;
			bool SpecialCompletion = false;
			GameObject RewardSys = GameObject.Find("PfRewardSystem");
			RewardSystem mRewardSys = RewardSys.GetComponent("RewardSystem") as RewardSystem;
			int TotalNumWD = 0;
			int TotalNumGD = 0;
			// Example: levels with 3 and 2 blue dollars total 5, which counts as complete if
			// _MaxBlueSandDollars is 5 or less.
			for (int i = 0; i < mRewardSys._RewardLevelInfo.Length; i++)
			{
                TotalNumWD += mRewardSys.GetWDCount(i);
                TotalNumGD += mRewardSys.GetGDCount(i);
			}
			
			Completion = TotalNumWD >= _BtRollerSquash._MaxBlueSandDollars ? true: false;
			SpecialCompletion = TotalNumGD >= _BtRollerSquash._MaxGoldSandDollars? true: false;
			GameObject gdObject = GameObject.Find("PfCompletionDialog");
			// With no dialog object the game ends at once, and gdDialog stays null, so nothing
			// below runs.
			if (gdObject == null)
				_BtRollerSquash.EndGame();
			UiCompletionDialog gdDialog = gdObject != null ? gdObject.GetComponent("UiCompletionDialog") as UiCompletionDialog : null;
			if(gdDialog!=null)
			{
				if(Completion || SpecialCompletion)
				{
					// The dialog is shown only while one of the two rewards is still pending. If
					// both are done, the game ends directly.
					if (!gdDialog.pRewardWDDone || !gdDialog.pRewardGDDone)
					{
						
						gdDialog.enabled = true;
						DelegateClass.FunctionHandler onDialogDone = _BtRollerSquash.EndGame;
						gdDialog.SetCompletion(Completion, SpecialCompletion, onDialogDone);
					}
					else
						_BtRollerSquash.EndGame();
				}
				else
					_BtRollerSquash.EndGame();
			}
			// Turned off so the next A press cannot run HandleExit as well.
			enabled = false;
		}
		base.ProcessClicked(item);
	}
	
	/// <summary>
	/// Unlike the OK path, this does not check pRewardWDDone or pRewardGDDone and does not enable
	/// the dialog before SetCompletion.
	/// </summary>
	public void HandleExit()
	{
		bool Completion = false;
		bool SpecialCompletion = false;
		GameObject RewardSys = GameObject.Find("PfRewardSystem");
		RewardSystem mRewardSys = RewardSys.GetComponent("RewardSystem") as RewardSystem;
		int TotalNumWD = 0;
		int TotalNumGD = 0;
        for (int i = 0; i < mRewardSys._RewardLevelInfo.Length; i++)
		{
            TotalNumWD += mRewardSys.GetWDCount(i);
            TotalNumGD += mRewardSys.GetGDCount(i);
		}

        Debug.Log("--------------------------------------------------------------------------------------------------------------------------------------- length : " + mRewardSys._RewardLevelInfo.Length +" -  "+ TotalNumWD +" "+ TotalNumGD);
		
		Completion = TotalNumWD >= _BtRollerSquash._MaxBlueSandDollars ? true: false;
		SpecialCompletion = TotalNumGD >= _BtRollerSquash._MaxGoldSandDollars? true: false;
		GameObject OKDObj = GameObject.Find("PfCompletionDialog");
		if(OKDObj==null)
		{
            _BtRollerSquash.EndGame();
			return;
		}
		UiCompletionDialog OKD = OKDObj.GetComponent("UiCompletionDialog") as UiCompletionDialog;
		if(OKD != null)
		{
			if(Completion||SpecialCompletion)
			{
				{
					DelegateClass.FunctionHandler onDialogDone = _BtRollerSquash.EndGame;
					OKD.SetCompletion(Completion, SpecialCompletion, onDialogDone);
					UiAnim2D whiteDollar = (UiAnim2D)OKD.FindItem("AniSandDollarWhite");
					UiAnim2D goldDollar = (UiAnim2D)OKD.FindItem("AniSandDollarGold");
				}
			}
			else
			{
                _BtRollerSquash.EndGame();
			}
		}
		enabled = false;
	}
	
	public override void Update()
	{
		base.Update();
		if (!_Visible)return;

        WiiRemote wrl = WiiInput.GetControllerState(0);
		// The frame check keeps an input already handled this frame from being handled again.
		// Marking and resetting input happen before the pause check, so a press during pause is
		// consumed.
		if (( mClickProcessedFrame != Time.frameCount)  && _Visible)
		{
			// The keyboard A key is accepted here even outside the editor.
			if( Input.GetKeyUp(KeyCode.A) ||  wrl.GetButtonUp(WiiButton.A))
			{
				MarkInputProcessed();
				Input.ResetInputAxes();
				if( WiiFrameUpdate.pIsGamePaused )
				{
					return;
				}

				HandleExit();
			}
		}
	}
}
