using System;
using UnityEngine;

/// <summary>
/// A menu of the avatar creator: a list of buttons, one a variation or style, with _IconSize icons
/// placed at _ItemRect in their cells. A button whose assets are still loading takes no input
/// until they are loaded; it then shows its icon. Locked items stay locked unless _UnlockAll.
/// </summary>
public class UiAVMenu : UiMenu
{
	/// <summary>
	/// Offers every item, locked or not.
	/// </summary>
	public static bool	_UnlockAll			= false;

	public Vector2		_IconSize			= new Vector2(64f, 64f);
	public Rect			_ItemRect;
	/// <summary>
	/// The creator's item that new buttons copy while they load; "" makes plain buttons.
	/// </summary>
	public string		_LoadingItemName	= "";
	public int			_Priority			= 0;

	[NonSerialized]
	public bool			mAssetsPending		= false;
	[NonSerialized]
	public UiAVCreator	mMainUI				= null;

	public override void Initialize(UiInterface parentInt)
	{
		base.Initialize(parentInt);
		mMainUI = parentInt as UiAVCreator;
	}

	public UiItem FindLastItem()
	{
		return (mItems.Count > 0) ? mItems[mItems.Count - 1] : null;
	}

	public bool IsLocked(UiIAVItem inItem)
	{
		return inItem != null && !_UnlockAll && inItem.pIsLocked;
	}

	/// <summary>
	/// Loads the assets of the buttons still waiting for them, and lets the loaded ones take input.
	/// </summary>
	public override void MenuUpdate()
	{
		if (mAssetsPending)
		{
			mAssetsPending = false;
			foreach (UiItem item in mItems)
			{
				UiIAVItem avItem = item.GetUserData() as UiIAVItem;
				if (avItem == null || !avItem.pAssetsPending)
				{
					continue;
				}
				if (avItem.pState != AvPart.State.eGeoStyleCreated)
				{
					avItem.Load();
				}
				if (avItem.pState == AvPart.State.eGeoStyleCreated)
				{
					avItem.pAssetsPending = false;
					item.SetTexture(avItem.pIcon);
					item.ClearChildItems();
					item.SetInteractive(true);
				}
				else
				{
					mAssetsPending = true;
				}
			}
		}
		base.MenuUpdate();
	}
}
