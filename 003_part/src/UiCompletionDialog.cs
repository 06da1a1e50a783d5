/*
 * Shows a completion reward message for white or gold sand dollars, then returns control through a
 * caller-supplied callback. SetCompletion picks a message from the stored completion status, plays
 * text, voice and animation, and keeps the callback. Update then waits for an A press before
 * disabling the dialog and calling it.
 */
using UnityEngine;

	
public class DelegateClass
{
	public delegate void FunctionHandler();//Method
	
}
	
public class UiCompletionDialog : UiInterface
{
	public RewardMessageParams	_RewardMsgWDComplete;
	public RewardMessageParams	_RewardMsgGDComplete;
	
	bool						bRewardWDDone		= false;
	bool						bRewardGDDone		= false;
	
	public bool pRewardWDDone
	{
		get
		{
			return bRewardWDDone;
		}
	}
	
	public bool pRewardGDDone
	{
		get
		{
			return bRewardGDDone;
		}
	}
	
	public UiCompletionDialog( )
	:	base()
	{
		
	}
		
	/////////////////////////////////////////////////
	
	DelegateClass.FunctionHandler callFunction;
	public override void Update()
	{
		base.Update();
		
		if( !_Visible )
		{
			return;	
		}
		
	        WiiRemote state = WiiInput.GetControllerState(0u);
			if(Input.GetKeyUp(KeyCode.A) || state.GetButtonUp(WiiButton.A)){
				// Ignores the press while the game is paused or when input was already processed
				// this frame.
				if(WiiFrameUpdate.pIsGamePaused == false && mClickProcessedFrame != Time.frameCount){
					MarkInputProcessed();
			                 // Clears this frame's input so the same press is not seen again by
			                 // whatever the callback opens.
			                 Input.ResetInputAxes();
					this.enabled = false;
					callFunction();
				}
			}
	}
	
	public void SetCompletion(bool whiteDollars, bool goldDollars, DelegateClass.FunctionHandler func)
	{
		UiItem uiTxtCompletionTitle		= FindItem( "TxtRewardMsg" );
		
		UiAnim2D  uiSandDollarWhite		= ((UiAnim2D)FindItem( "AniSandDollarWhite" ));
		UiAnim2D  uiSandDollarGold		= ((UiAnim2D)FindItem( "AniSandDollarGold" ));
		
		bool bEnabled					= false;
		
		RewardSystem rewardSystem		= null;
		GameObject pfRewardSystem		= GameObject.Find( "PfRewardSystem" );
		
		if( pfRewardSystem != null )
		{
			rewardSystem				= pfRewardSystem.GetComponent("RewardSystem") as RewardSystem;
		}
		
		// With no reward system no message can be chosen, so the dialog stays disabled and the
		// callback runs at once.
		if( rewardSystem == null )
		{
			enabled = false;	
			func();
			return;
		}
		
		callFunction = func;
		
		if( whiteDollars && ProductData.GetDollarCompletionStatus( (int)rewardSystem._GameID ) < 1 && uiTxtCompletionTitle != null && _RewardMsgWDComplete != null )
		{
			uiTxtCompletionTitle.SetText( _RewardMsgWDComplete.text );
			SnChannel.Play( _RewardMsgWDComplete._VO, "VO_Pool", 0, true, gameObject);
			
			uiSandDollarWhite.Play( 1/*force frame*/ );
			
			bEnabled = true;
			enabled = true;
			
			ProductData.SetDollarCompletionStatus( (int)rewardSystem._GameID );
		}
		
		// This reads the status after the white branch may have updated it, so both branches can
		// run and the gold text replaces the white.
		if( goldDollars && ProductData.GetDollarCompletionStatus( (int)rewardSystem._GameID ) < 2 && uiTxtCompletionTitle != null && _RewardMsgGDComplete != null )
		{
			uiTxtCompletionTitle.SetText( _RewardMsgGDComplete.text );
			SnChannel.Play( _RewardMsgGDComplete._VO, "VO_Pool", 0, true, gameObject);
			
			uiSandDollarGold.Play( 1/*force frame*/ );
			
			bEnabled = true;
			enabled = true;
			
			ProductData.SetDollarCompletionStatus( (int)rewardSystem._GameID );
		}
		
		// Nothing was shown, so the caller continues at once instead of waiting for an A press.
		if( !bEnabled )
		{
			//disable
			enabled = false;
			callFunction();
		}
	}
}
