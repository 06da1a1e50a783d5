/*
 * Runs the credits screen's close button and shuts the credits down by disabling both the credits
 * UI and its scrolling component, each found by scene object name. UiCreditsScroll also calls
 * EndScroll once its text has moved fully past the top, so closing by button and finishing the
 * scroll end the same way.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
// class UiCredits
//-----------------------------------------------------------------------------
public class UiCredits : UiInterface
{	
	/// <summary>
	/// Set by UiCreditsScroll.Initialize so the parent UI holds a reference to its scroller.
	/// </summary>
	[System.NonSerialized]
    public UiCreditsScroll mScroll;

	//-----------------------------------------------------------------------------
	void Start()
	{ 
		UiItem item = FindItem("CloseBtn"); 
		// Makes the close button clickable so ProcessClicked receives it.
		item.SetInteractive(true);
	}
	
	//-----------------------------------------------------------------------------	
	public override void ProcessClicked(UiItem item)
	{ 
		if (item.GetName() == "CloseBtn")
		{
            EndScroll( );
		}
		base.ProcessClicked(item);
	}
	
	//-----------------------------------------------------------------------------
	public override void Update() 
	{
		base.Update();
	}
	
	//-----------------------------------------------------------------------------
	public virtual void EndScroll( )
	{
		// Both objects must exist under exactly these names, since the lookups do not go through
		// this instance or mScroll.
		UiCredits ui = (UiCredits)GameObject.Find("PfUiCredits").GetComponent("UiCredits");
		ui.enabled = false;
		UiCreditsScroll sc = (UiCreditsScroll)GameObject.Find("PfUiCreditsScroll").GetComponent("UiCreditsScroll");
		sc.enabled = false;			
	}
}
