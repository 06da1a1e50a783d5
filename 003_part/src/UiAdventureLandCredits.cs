/*
 * Once the credits stop scrolling, an OK dialog is shown if the previous level was the outro, and
 * the main menu returns only after OnOKButton runs; otherwise the main menu returns at once.
 */
using UnityEngine;

public class UiAdventureLandCredits : UiCredits
{
    public override void EndScroll()
    {
        base.EndScroll();
        if (RsResourceManager.pLastLevel == "AdvWii_Outro")
        {
            UiGenericDB db = UiPauseMenu.pGenericDB;
            // The message string matches OnOKButton below.
            db._OKMessage = "OnOKButton";
            UiPauseMenu.ShowOKDialog(true, this, gameObject, "Keep playing story mode to earn more sand dollars and unlock more items.");
        }
        else
        {
            GotoMenu();
        }
    }

    public void OnOKButton()
    {
            UiPauseMenu.ShowOKDialog(false, this, gameObject, "");
        GotoMenu();
    }

    public void GotoMenu()
    {
        UiGameMenu.pGameMenu.GoToMenuState(MenuState.MAINMENU);
        
    }
}
