/*
 * Advances the roller-squash game to the next stage when the end-of-stage screen is visible.
 * Controller 0's A button, the "a" key in the editor, or a click on OKBtn calls NextStage. A press
 * is marked as processed once per frame and ignored while the game is paused.
 */
using UnityEngine;

public class UiBtEndStage : UiInterface 
{
	public BtRollerSquash _BtRollerSquash = null;
	
	void Start()
	{
	}

	public override void Update()
	{
		base.Update();
		if (!_Visible) return;
		
        WiiRemote wrl = WiiInput.GetControllerState(0);
		if (( mClickProcessedFrame != Time.frameCount)  && _Visible)
		{
			if (wrl.GetButtonUp(WiiButton.A) || (Application.isEditor && Input.GetKeyUp("a")))
			{
				MarkInputProcessed();
				Input.ResetInputAxes();
				if( WiiFrameUpdate.pIsGamePaused )
				{
					return;
				}

				_BtRollerSquash.NextStage();
			}
		}
	}
	
	public override void ProcessClicked(UiItem item) 
	{
		if( WiiFrameUpdate.pIsGamePaused )
		{
			return;
		}

		string name = item.GetName();
		if (name == "OKBtn")
		{	
			_BtRollerSquash.NextStage();
		}
		base.ProcessClicked(item);
	}
}
