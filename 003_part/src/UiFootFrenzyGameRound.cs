/*
 * Round screen that waits for A, from the keyboard or the first Wii remote. When A is released, it
 * marks input processed, disables itself and tells the camera object to hide the sand dollar. On
 * other visible frames it keeps the dance song menu hidden.
 */
using UnityEngine;

public class UiFootFrenzyGameRound : UiInterface 
{
    MenuDanceSongs mMenu;
	
	public void OnEnable()
	{
		mMenu = GameObject.Find("PfDanceUI").GetComponent("MenuDanceSongs") as MenuDanceSongs;
	}
	
	public override void Update()
	{
		base.Update();
		if(_Visible == false) {
			return;
		}
		
		WiiRemote mWr = WiiInput.GetControllerState(0);
		
        // Skipped when another interface already handled a click this frame, or while the game is
        // paused.
        if (UiInterface.mClickProcessedFrame != Time.frameCount && !WiiFrameUpdate.pIsGamePaused)
        {
            if (Input.GetKeyUp(KeyCode.A) || mWr.GetButtonUp(WiiButton.A))
            {
                MarkInputProcessed();
				
				// Clearing the input axes keeps the released press from being read again
				// elsewhere.
				Input.ResetInputAxes();
				
				enabled = false;
				GameObject mGameObj = (GameObject)GameObject.Find("Main Camera");
				mGameObj.SendMessage("SetSandDollarVisible", false);
				return;
            }
		}
        if ((mMenu != null) && (mMenu._Visible == true))
        {
            mMenu._Visible = false;
        }
    }
}
