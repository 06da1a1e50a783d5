/*
 * Clickable placed on each house part. While the static _PropToRoot is true, it forwards mouse
 * events to the house root's clickable, so the house reacts as one object. The first forwarded
 * click clears the flag; after that, parts handle hover themselves and a click selects that part's
 * tab in the house UI.
 */
using UnityEngine;

public class ObHouseClickable : ObClickable
{
	/// <summary>
	/// Static, so one forwarded click from any part switches every part to per-part handling;
	/// nothing shown sets it back to true.
	/// </summary>
	public static bool _PropToRoot = true;	
	
	public MyHouse mMyHouse;
	public ObClickable mRootClickable;
	
	public void SetRoot(ObClickable rc)
	{
		mRootClickable = rc;
		if (rc != null)
		{
			_HighlightShader = rc._HighlightShader;
			_HighlightMaterial = rc._HighlightMaterial;
		}
		// The highlight fields are read from rc only when it is set.
		if (rc == null) _UseGlobalActive = false;
		_FirstOnly = true;
	}
	
	
	public override  void OnMouseUp()
	{		
		if (enabled == false) return;
		if (UiInterface.GetGlobalMouseOverItem() != null) return;

		
		if ( UiCursorManager.IsCursorHidden() == true
    		||  WiiFrameUpdate.pIsGamePaused == true
			|| _Active == false )
			return;
		
		if(_PropToRoot)
		{			
			if (mMouseOver == false) return;
			if (pGlobalActive == false) return;
			
			// The click is forwarded only if this part has seen the pointer, the global active
			// flag is on and the root is within range.
			if (mRootClickable.WithinRange())
			{
				mRootClickable.OnMouseUp();
				_PropToRoot = false;
			}
		}
		else
		{
			mMyHouse.mUI.SelectedTabPart(transform);
		}
		
	}
	
	public override  void OnMouseEnter()
	{
		if (enabled == false) return;
		if (UiInterface.GetGlobalMouseOverItem() != null) return;
		
		if(_PropToRoot)
		{
			if (mRootClickable.WithinRange() == false) return;
			if (pGlobalActive == false) return;
		
			mRootClickable.OnMouseEnter();
			mMouseOver = true;;
		}
		else
		{
			base.OnMouseEnter();
		}
	}
	public override  void OnMouseOver()
	{
		if (enabled == false) return;
		if (UiInterface.GetGlobalMouseOverItem() != null) return;
		
		if(_PropToRoot)
		{
			if (pGlobalActive == false) return;
			mRootClickable.OnMouseOver();
			mMouseOver = true;
		}
		else
		{
			base.OnMouseOver();
		}
	}
	
	
	public override  void OnMouseExit()
	{
		if (enabled == false) return;
		if(_PropToRoot)
		{
			if (pGlobalActive == false) return;
		
			mRootClickable.OnMouseExit();
			mMouseOver = false;
		}
		else
		{
			base.OnMouseExit();
		}
	}
	
	
}
