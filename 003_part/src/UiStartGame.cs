/*
 * Title screen that hands off to the game menu. It jumps straight to credits or the main menu when
 * the skip flag is already set. Otherwise it waits for A and then sets the flag and opens the
 * profiles screen.
 */
using UnityEngine;

public class UiStartGame : UiInterface {
    public Camera _StartCamera;
    public Camera _GameMenuCamera;
	
	public override void Update() {
	    base.Update();
		
        if (WiiFrameUpdate.pSkipToGameMenu)
        {
            // Coming back from the outro level opens the credits. Every other return opens the
            // main menu.
            if (RsResourceManager.pLastLevel == "AdvWii_Outro")
            {
                ChangeMenuState(MenuState.CREDITS);
            }
            else
            {
                ChangeMenuState(MenuState.MAINMENU);
            }
        }
        else
        {	
            WiiRemote wii = WiiInput.GetControllerState(0);

            // If a click was already handled this frame, A is ignored, so one press is not used
            // twice.
            if (mClickProcessedFrame != Time.frameCount) {
                if(wii.GetButtonUp(WiiButton.A) || (Application.isEditor && Input.GetKeyUp ("a"))){
                    UiInterface.MarkInputProcessed();
                    Input.ResetInputAxes();
                    // Setting this flag first means later entries to this screen skip the title
                    // wait.
                    WiiFrameUpdate.pSkipToGameMenu = true;
                    ChangeMenuState(MenuState.PROFILES);
                }
            }
        }
		
	}
	private void ChangeMenuState(MenuState inState)
	{
        _GameMenuCamera.enabled = true;
        _StartCamera.enabled = false;
        // Disabling this script stops Update, so the switch happens only once.
        enabled = false;
        MarkInputProcessed();
        UiGameMenu.pGameMenu.GoToMenuState(inState);	
	}
}
