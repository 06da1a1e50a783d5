/*
 * Drives the stage-complete panel, which moves the JetpackGame to its next stage. Initialize hides
 * and disables the OK button, leaving the A key or Wii A release in Update as the visible trigger.
 * An OK click calls the same NextStage.
 */
using UnityEngine;

public class UiJetpackGameStage : UiInterface
{
	[System.NonSerialized] public JetpackGame mJetpackGame;	
	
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
			mJetpackGame.NextStage();
		}
	}
	
	public override void ProcessHoverEnter(UiItem item)
	{
		// This override does not call the base hover handler; it only plays the rollover voice for
		// OK.
		string itemName = item.GetName();
		if (itemName == "OKBtn")
		{
			SnChannel.Play( mJetpackGame._StageCompleteDialogRolloverVO, "VO_Pool", true);
		}
	}
	public override void Update()		
	{
		base.Update();
		
		
		if (!_Visible) return;
		
		WiiRemote wii = WiiInput.GetControllerState(0);
		if (UiInterface.mClickProcessedFrame != Time.frameCount && !WiiFrameUpdate.pIsGamePaused && _Visible)
		{
			if( Input.GetKeyUp(KeyCode.A) || wii.GetButtonUp(WiiButton.A) )
			{
				// Claims this frame's input and clears the axes before advancing, so the same A
				// release is not handled twice.
				UiInterface.MarkInputProcessed();			
				
				Input.ResetInputAxes();
				
				mJetpackGame.NextStage();
			}
		}
	}
}
