/*
 * Main menu that routes clicks by item name. Story mode sets the STORY game mode and starts
 * loading the current profile's save slot. Drill, profiles and credits switch sub-menus through
 * UiGameMenu. When a story load finishes, Update loads the last saved scene, or the avatar creator
 * if the saved avatar has no Part data.
 */
using UnityEngine;

public class UiMainMenu : UiInterface
{

    private bool mWaitingState = false;

    public override void ProcessClicked(UiItem inItem)
    {
        // While a story load is pending, every click is ignored, including the base handling.
        if (mWaitingState == false)
        {
            if (inItem.GetName() == "TxtStoryMode")
            {
                // Set before the load request so that Update starts polling for its completion.
                mWaitingState = true;
                WiiFrameUpdate.pGameMode = GameMode.STORY;
                Debug.Log(".............Load the game data from slot................... " +UiProfiles.pSlotIdx);
                WiiFrameUpdate.LoadUserDataBySlot(UiProfiles.pSlotIdx);

            }

            else if (inItem.GetName() == "TxtDrillMode")
            {
                // Sets the game mode before entering the drill menu so the mini-game levels start
                // in DRILL mode.
                WiiFrameUpdate.pGameMode = GameMode.DRILL;
                UiGameMenu.pGameMenu.GoToMenuState(MenuState.DRILLMODE);

            }
            else if (inItem.GetName() == "TxtProfiles")
            {
                UiGameMenu.pGameMenu.GoToMenuState(MenuState.PROFILES);

            }
            else if (inItem.GetName() == "TxtOptions")
            {
                // Options only logs an error; the click still reaches the base handler.
                Debug.LogError(" ******************************** Option is not implemented ********************************");

            }
            else if (inItem.GetName() == "TxtCredits")
            {

                UiGameMenu.pGameMenu.GoToMenuState(MenuState.CREDITS);


            }

            base.ProcessClicked(inItem);
        }
    }

    public override void Update()
    {
        base.Update();

        // Proceeds only after the save data has loaded and no backup is in progress; disabling
        // first keeps the level load from repeating.
        if (mWaitingState && WiiFrameUpdate.pIsLoaded && WiiFrameUpdate.pWiiState != WiiState.TakingBackup)
        {
            enabled = false;
            mWaitingState = false;


            if (WsWebService.mWiiSaveGame.pAvatarData.Part != null)
            {
                Debug.Log("UiMaineMenu >>>>>>>>>WsWebService.mWiiSaveGame.pAvatarData.Part != null Load lastscene : " + ProductData.pInstance.LastScene);
                RsResourceManager.LoadLevel(ProductData.pInstance.LastScene);
            }
            else
            {
                Debug.Log("UiMaineMenu >>>>>>>>>WsWebService.mWiiSaveGame.pAvatarData.Part == null Load AvatarCreator");
                RsResourceManager.LoadLevel("AvatarCreator");
            }
        }

    }
}
