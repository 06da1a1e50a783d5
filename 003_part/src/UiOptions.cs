/*
 * Options panel with toggle buttons for full-screen and windowed display. The button for the
 * current mode is pressed and not clickable, and the other one can be clicked to switch. Close
 * destroys the panel and returns the avatar to a paused state with its UI active. Update watches
 * for the screen leaving full-screen mode by other means and puts the buttons back in line.
 */
using UnityEngine;



//-----------------------------------------------------------------------------
// class UiOptions
//-----------------------------------------------------------------------------
public class UiOptions : UiInterface
{
	/// <summary>
	/// Full-screen state as last set through the buttons; Update compares it with
	/// Screen.fullScreen.
	/// </summary>
	bool fullscreen;

	//-----------------------------------------------------------------------------
	void Start()
	{
		// SetStateUp(false) shows the button as pressed, marking the mode that is already active.
		if (Screen.fullScreen)
		{
			UiToggleButton fbtn = (UiToggleButton)FindItem("FullScreen");
			fbtn.SetStateUp(false);
			fbtn.SetInteractive(false);
		}
		else
		{
			UiToggleButton sbtn = (UiToggleButton)FindItem("NormalScreen");		
			sbtn.SetStateUp(false);	
			sbtn.SetInteractive(false);
		}
	}
	//-----------------------------------------------------------------------------	
	public override void ProcessClicked(UiItem item)
	{ 
		if (item.GetName() == "CloseBtn")
		{
			Object.Destroy(gameObject);
			
			AvAvatar.SetUIActive(true);
			AvAvatar.pState = AvAvatarState.PAUSED;	
		}
		else if (item.GetName() == "NormalScreen")
		{
            UiToggleButton fsbtn = (UiToggleButton)FindItem("FullScreen");
            fsbtn.SetStateUp(true);
            fsbtn.SetInteractive(true);
            item.SetInteractive(false);
			Screen.fullScreen = false;
			fullscreen = false;
		}
		else if (item.GetName() == "FullScreen")
		{
            UiToggleButton nsbtn = (UiToggleButton)FindItem("NormalScreen");
            nsbtn.SetStateUp(true);
            nsbtn.SetInteractive(true);
            item.SetInteractive(false);
			Screen.fullScreen = true;
			fullscreen = true;
		}
		base.ProcessClicked(item);
	}
	//-----------------------------------------------------------------------------
	public override void Update()
	{
		base.Update();
		// The flag only becomes true through a FullScreen click, so this only resets the buttons
		// after that button has been used and the screen has since become windowed.
		if (!Screen.fullScreen && fullscreen == true)
		{
			UiToggleButton fsbtn = (UiToggleButton)FindItem("FullScreen");
			fsbtn.SetStateUp(true);
			
			UiToggleButton nsbtn = (UiToggleButton)FindItem("NormalScreen");
			nsbtn.SetStateUp(false);
			
			fullscreen = false;
		}
	}
}
