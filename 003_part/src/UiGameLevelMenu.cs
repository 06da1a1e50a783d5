/*
 * Level menu paired with UiGameLevel on the same object. Its Start triggers
 * UiGameLevel.InitializeMenuItems so the level rows are built after the menu has started, and
 * GetItemCount exposes the row count for UiGameLevel's range check.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
// class UiGameLevelMenu
//-----------------------------------------------------------------------------
public class UiGameLevelMenu : UiMenu
{
	//-----------------------------------------------------------------------------
	// Member Data
	//-----------------------------------------------------------------------------
	private UiGameLevel mUiGameLevel;
	
	//-----------------------------------------------------------------------------
	// Methods
	//-----------------------------------------------------------------------------
	public override void Start()
	{
		base.Start();
		
		mUiGameLevel = (UiGameLevel)gameObject.GetComponent("UiGameLevel");
		if(mUiGameLevel == null)
		{
			Debug.LogError("No UiGameLevel to use with UiGameLevelMenu");
		}
		// Called after base.Start so the base menu's own start-up has run before rows are cleared
		// and cloned.
		mUiGameLevel.InitializeMenuItems();
	}
	
	//-----------------------------------------------------------------------------	
	public int GetItemCount()
	{
		return mItems.Count;
	}
}
