using UnityEngine;

/// <summary>
/// Interface that handles the starting dialog for the game & goes to the menu screen once the START button is pressed.
/// </summary>
public class UiPpStart:UiInterface
{	 
	public override void ProcessClicked(UiItem item)
	{
		if(item.GetName() == "GoBtn")
		{
		    // Hides the start dialog and turns on the avatar camera before the level menu is
		    // enabled.
		    SetVisibility(false);
			CaAvatarCam lCaAvatarCam = (CaAvatarCam) GameObject.Find("PfAvatarCamera").GetComponent("CaAvatarCam");
            lCaAvatarCam.enabled = true;
			StartLevelSelectionDB();
		}

		base.ProcessClicked(item);
	}
    
    private void StartLevelSelectionDB()
    {
        // Looks the menu up by its full hierarchy path; if either lookup fails the menu is not
        // shown and only a log line is written.
        GameObject lPfUiPpPpColorPop  = GameObject.Find("Interfaces/PfUiPpSelectLevel");

        if(lPfUiPpPpColorPop == false)
        {
            Debug.Log("Can not find gameobject");
            return;
        }

        UiPpSelectLevel lUiPpSelectLevel = lPfUiPpPpColorPop.GetComponent(typeof(UiPpSelectLevel)) as UiPpSelectLevel;
        if(lUiPpSelectLevel == false)
        {
            Debug.Log("Can not find script.");
            return;
        }
        
        lUiPpSelectLevel.enabled = true;

    }
}
