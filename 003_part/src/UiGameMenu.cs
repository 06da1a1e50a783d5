/*
 * Hub for the main, drill, profiles and credits sub-menus. It switches between them by disabling
 * all four and enabling the one matching a MenuState. Other menus reach it through pGameMenu,
 * which searches the scene by object name on each access. Initialize removes the load screen,
 * turns global clickables off and resets the state to STARTSCREEN, and OnDisable turns clickables
 * back on. Start must run before GoToMenuState, because that is where the sub-menu references are
 * resolved.
 */
using UnityEngine;

public class UiGameMenu : UiInterface
{
 

    public GameObject _DrillModeMenu;
    public GameObject _ProfilesMenu;
    public GameObject _CreditsMenu;
    public GameObject _MainMenu;

    private UiDrillMode mUiDrillMode;
    private UiProfiles  mUiProfiles;
    private UiCredits mUiCredits;
    private UiMainMenu mUiMainMenu;

    private bool mWaitingState = false;
    private MenuState mMenuState;

    /// <summary>
    /// Searches for "PfUiGameMenu" on every access; when it is absent an error is logged and null
    /// is returned, and callers in these files use the result without checking.
    /// </summary>
    public static UiGameMenu pGameMenu
    {
        get
        {
            GameObject obj = GameObject.Find("PfUiGameMenu");
            if (obj != null)
            {
                return obj.GetComponent(typeof(UiGameMenu)) as UiGameMenu;
            }
            else
            {
                Debug.LogError("ERROR: UNABLE TO FIND INSTANCE OF PfUiGameMenu!!");
                return null;
            }
        }

    }



    public override void Awake()
    {
        base.Awake();
    }
    public override void Start()
    {
        base.Start();

        // Components are fetched by type name. The credits slot is filled with the
        // UiAdventureLandCredits subclass but stored as its base UiCredits.
        mUiDrillMode = (UiDrillMode) _DrillModeMenu.GetComponent("UiDrillMode");
        mUiProfiles  = (UiProfiles)  _ProfilesMenu.GetComponent("UiProfiles");
        mUiCredits = (UiCredits)_CreditsMenu.GetComponent("UiAdventureLandCredits");
        mUiMainMenu = (UiMainMenu)_MainMenu.GetComponent("UiMainMenu");
    }

    public override void Initialize()
    {
        Debug.Log("&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^ UIGAMEMENU Initialize CALLED!! == " + gameObject.name);

        base.Initialize();

        RsResourceManager.DestroyLoadScreen();
        Debug.Log("&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^&^ UIGAMEMENU DestroyLoadScreen CALLED!!");

        // Clickable scene objects stay inactive while the menu is up; OnDisable restores them.
        ObClickable.pGlobalActive = false;

        mWaitingState = false;
        mMenuState = MenuState.STARTSCREEN;
    }

    public void OnEnable()
    {
        UiItem storyModeItem = FindItem("TxtStoryMode");

        if (storyModeItem != null)
        {
            // Story mode is greyed out once PlayThrough reaches 3 (2 leaves it enabled, 3 disables
            // it); if ProductData is not ready the item keeps its current state.
            if (ProductData.pIsReady)
                storyModeItem.SetDisabled((ProductData.pInstance.PlayThrough >= 3));
        }
        

    }

    public override void ProcessClicked(UiItem inItem)
    {
        base.ProcessClicked(inItem);
    }

    public override void Update()
    {
        base.Update();

        // Same pending-load check as the sub-menus: a saved avatar with Part data resumes at
        // LastScene, and without it the AvatarCreator level loads.
        if (mWaitingState && WiiFrameUpdate.pIsLoaded && WiiFrameUpdate.pWiiState != WiiState.TakingBackup)
        {
            enabled = false;
            mWaitingState = false;

            if (WsWebService.mWiiSaveGame.pAvatarData.Part != null)
            {
                Debug.Log("UiGameMenu >>>WsWebService.mWiiSaveGame.pAvatarData.Part != null Load lastscene : " + ProductData.pInstance.LastScene);
                RsResourceManager.LoadLevel(ProductData.pInstance.LastScene);
            }
            else
            {
                Debug.Log("UiGameMenu >>>WsWebService.mWiiSaveGame.pAvatarData.Part == null Load AvatarCreator");
                RsResourceManager.LoadLevel("AvatarCreator");
            }
        }

    }

    public void OnDisable()
    {
        ObClickable.pGlobalActive = true;
    }


    public void GoToMenuState(MenuState newState)
    {
        // Marks the press as handled so the sub-menu enabled below does not act on the same
        // frame's input.
        UiInterface.MarkInputProcessed();

        // Every sub-menu is turned off first, so at most one is on afterwards; for OPTIONS or an
        // unknown state all stay off, yet newState is still recorded.
        mUiMainMenu .enabled = false;
        mUiDrillMode.enabled = false;
        mUiProfiles .enabled = false;
        mUiCredits  .enabled = false;

        // The credits scroll is found by name, stopped for every state and restarted only for
        // CREDITS.
        UiCreditsScroll scroll = (UiCreditsScroll)GameObject.Find("PfUiCreditsScroll").GetComponent("UiCreditsScroll");
        scroll.enabled = false;

        UiInterface targetState = GetUiInterfaceFromState(newState);

        if (targetState != null)
        {
            targetState.enabled = true;

            if (newState == MenuState.CREDITS)
            {
                scroll = (UiCreditsScroll)GameObject.Find("PfUiCreditsScroll").GetComponent("UiCreditsScroll");
                scroll.enabled = true;
            }
        }

        mMenuState = newState;
    }

    private UiInterface GetUiInterfaceFromState(MenuState state)
    {
        switch (state)
        {
            case MenuState.MAINMENU:
                return mUiMainMenu;
            case MenuState.DRILLMODE:
                return mUiDrillMode;
            case MenuState.PROFILES:
                return mUiProfiles;
            case MenuState.OPTIONS:
                Debug.LogError(" ******************************** Option is not implemented ********************************");
                return null;
            case MenuState.CREDITS:
                return mUiCredits;
            

            default:
                Debug.LogWarning("Invalid Menu State, returning NULL");
                return null;

        }

        
    }

    //*****************************//
    //          GETTERS
    //*****************************//

    public MenuState GetCurrentMenuState()
    {
        // Holds the last state passed to GoToMenuState, or STARTSCREEN after Initialize.
        return mMenuState;
    }
    
}
