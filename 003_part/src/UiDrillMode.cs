/*
 * Drill-mode menu in which clicking a mini-game entry records its level name, disables the menu
 * and starts loading the current profile's save slot. Update polls every frame and loads the
 * chosen level once the save data is loaded and no backup is running. Pressing B returns to the
 * main menu and drops any pending load.
 */
using UnityEngine;

public class UiDrillMode : UiInterface 
{
    /// <summary>
    /// True from a mini-game click until the level load starts or B cancels it.
    /// </summary>
    private bool mWaitingState = false;

    public override void Start()
    {
        base.Start();
    }

    private string mLevelName = "";
    public override void ProcessClicked(UiItem inItem)
    {
        if (inItem.GetName() == "TxtPearlPush")
        {
            SetLevelToLoad("PearlPush");
        }
        else if (inItem.GetName() == "TxtMantaRay")
        {
            SetLevelToLoad("MantaRay");
        }
        else if (inItem.GetName() == "TxtJetPack")
        {
            SetLevelToLoad("MountainJetPack");
        }
        else if (inItem.GetName() == "TxtDodoEggPush")
        {
            SetLevelToLoad("EggPush");
        }
        else if (inItem.GetName() == "TxtBubbleTrouble")
        {
            SetLevelToLoad("BubbleTrouble");
        }
        else if (inItem.GetName() == "TxtRubbleTrouble")
        {
            SetLevelToLoad("RubbleTrouble");
        }

        // Items with any other name only reach the base handler, and mLevelName stays as it was.
        base.ProcessClicked(inItem);
    }

    private void SetLevelToLoad(string inLevelName)
    {
        mLevelName = inLevelName;

        SetDisabled(true);
        mWaitingState = true;
        WiiFrameUpdate.LoadUserDataBySlot(UiProfiles.pSlotIdx);
    }

    public override void Update()
    {
        base.Update();
        if (_Visible == false)
            return;

        WiiRemote remote = WiiInput.GetControllerState(0);

        // Skips the B check on a frame where input was already handled, so one press is not acted
        // on twice.
        if (mClickProcessedFrame != Time.frameCount)
        {
            // B returns to the main menu even while a load is pending, and drops that load.
            if (remote.GetButtonUp(WiiButton.B) || (Application.isEditor && Input.GetKeyUp("b")))
            {
                UiInterface.MarkInputProcessed();
                Input.ResetInputAxes();
                mWaitingState = false;
                SetDisabled(false);

                UiGameMenu.pGameMenu.GoToMenuState(MenuState.MAINMENU);
            }
        }

        // Waits for the load to finish and for any backup to end; clearing enabled and the flag
        // before LoadLevel stops this branch from running again on later frames.
        if (mWaitingState && WiiFrameUpdate.pIsLoaded && WiiFrameUpdate.pWiiState != WiiState.TakingBackup)
        {
            enabled = false;
            mWaitingState = false;

            RsResourceManager.LoadLevel(mLevelName);
        }
    }

}
