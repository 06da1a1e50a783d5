/*
 * Catwalk screen interface. It finds the cameras button, does nothing special when that button is
 * clicked, and passes every click to the base class.
 */
using UnityEngine;

public class UiShowCatwalk : UiInterface {
	
	private UiItem mCamerasBtn;
	
    public override void Initialize() 
    {
        base.Initialize();
        
        mCamerasBtn = FindItem("CamerasBtn");
	}
	
	public override void ProcessClicked(UiItem item) 
    {        
		if (item == mCamerasBtn) 
		{        
		}
		
        base.ProcessClicked(item);
    }
}
