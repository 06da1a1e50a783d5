/*
 * Toolbar HUD. Initialize caches its items by name. Clicks are sent to _EventObject: OnBackButton
 * for the back button, which then returns before base handling, and PlayQuestion for the speaker.
 */
using UnityEngine;

public class UiBtToolbar : UiToolbarHUD 
{    
	UiItem mBackBtn;
	UiItem mHelpBtn;
	UiItem mSpeakerButton;
	UiItem mDisplayAreaImage;
	UiItem mDisplayText;

	public override void Initialize() 
	{	
		base.Initialize();
		mBackBtn = FindItem("BackBtn");
		mHelpBtn = FindItem("HelpBtn");
		mSpeakerButton = FindItem("Speaker");
		mDisplayAreaImage = FindItem("DisplayImage");
		mDisplayText = FindItem("TxtQuestion");
	}

	public override void ProcessClicked(UiItem item) 
	{			   
		if (item == mBackBtn )
		{
			_EventObject.SendMessage("OnBackButton");
			return;
		}
		else if (item == mHelpBtn )
		{
			
		}
		else if (item == mSpeakerButton )
		{
			_EventObject.SendMessage("PlayQuestion");
		}
		base.ProcessClicked(item);
	}
	
	/// <summary>
	/// true disables both the back and help buttons. The items come from Initialize, so it must run
	/// first.
	/// </summary>
	private void DisableUIElement(bool Active)
    {
		mBackBtn.SetDisabled(Active);
		mHelpBtn.SetDisabled(Active);
    }
}
