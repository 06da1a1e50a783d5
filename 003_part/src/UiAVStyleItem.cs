/*
 * Menu item data that wraps one style. It exposes the style's lock state, name, icon, item id and
 * load state, and it marks itself pending when the style's geometry and style have not yet been
 * created.
 */
using UnityEngine;

public class UiAVStyleItem : UiItemUserData, UiIAVItem
{
	public AvPart.Style mStyle = null;
	private bool mAssetsPending = false;
	
	public UiAVStyleItem(AvPart.Style inStyle)
	{
		mStyle = inStyle;
		if (inStyle.pState != AvPart.State.eGeoStyleCreated)
		{
			mAssetsPending = true;
		}
	}


	public bool pAssetsPending
	{
		get { return mAssetsPending; }
		set { mAssetsPending = value; }
	}

	public bool pIsLocked
	{
		get { return mStyle.pLocked; }
	}
	

	public string pName
	{
		get { return mStyle._Name; }
	}
	
	public Texture pIcon
	{
		get { return mStyle.pIcon; }
	}

    public int pItemId
    {
        get { return mStyle.pStyleItem.ItemId; }
    }

	public AvPart.State pState
	{
		get { return mStyle.pState; }
	}

	public void Load()
	{
        mStyle.Load();
	}
}
