/*
 * Menu item data that wraps one part variation for the variation menu. It exposes the variation's
 * lock state, name, icon, item id and load state, and it starts out pending unless the variation's
 * geometry and style have already been created.
 */
using UnityEngine;

public class UiAVVariationItem : UiItemUserData, UiIAVItem
{
	public AvPart.Variation mVariation = null;
	private bool mAssetsPending = false;
	
	public UiAVVariationItem(AvPart.Variation inVariation)
	{
		mVariation = inVariation;
		if (inVariation.pState != AvPart.State.eGeoStyleCreated)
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
		get { return mVariation.pLocked; }
	}
	
	public string pName
	{
		get { return mVariation._Name; }
	}
	
	public Texture pIcon
	{
		get { return mVariation.pIcon; }
	}
    
    public int pItemId
    {
        get { return mVariation.pVariationItem.ItemId;  }
    }

	public AvPart.State pState
	{
		get { return mVariation.pState; }
	}

	public void Load()
	{
		mVariation.Load();
	}
}
