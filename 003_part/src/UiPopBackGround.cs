/*
 * Passes the popup's BtnOK click to the UiProfiles component on the same GameObject, which
 * finishes profile setup, and then does the base click handling.
 */
using UnityEngine;

public class UiPopBackGround : UiInterface {
	
	private UiProfiles mProfileScript;
	// Use this for initialization
	public override void Start () {
		mProfileScript = (UiProfiles)gameObject.GetComponent(typeof(UiProfiles));
	}
	
	public override void ProcessClicked(UiItem inItem) {
		if(inItem.GetName().Equals("BtnOK"))
			mProfileScript.ProfileSetupDone();
		
		base.ProcessClicked(inItem);
	}
}
