/*
 * Fills and drives a scrolling menu of house-building items for the menu type and part type chosen
 * by ChangeCategory. That call maps the pair to a store category ID and clears the list. It then
 * fills the list at once from loaded store data, or starts a load that OnStoreLoaded completes.
 * MenuOnGUI reports the visible range to the bundle loader before drawing. Selecting an unlocked
 * item applies it to the house.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiMyHouseMenu : UiMenu
{
	/// <summary>
	/// Store category ID from GetCategoryID; -1 when the menu and part type match no case.
	/// </summary>
	private int mCategoryID;
	public string mFormPartName = ""; // used for style

	// form is selected
	public MyHouseMenuType mMenuType;
	/// <summary>
	/// Set after the first fill; until then MenuOnGUI and MenuUpdate return without doing anything.
	/// </summary>
	private bool mItemInitialzied;	
	public Texture _BlankTexture;

	public TextAsset _HouseStoreData;
	/// <summary>
	/// Keeps ChangeCategory from starting a second store load while one is pending.
	/// </summary>
	public bool mStoreDataLoading;
	public bool mStoreDataLoaded;
	private StoreData mStoreData;
	public UiMyHouse mMainUI;
	public GUISkin _IDSkin;
	public HousePartType mPartType = HousePartType.Roof;

	// res on page
	private bool mNeedPageCheck = true;
	/// <summary>
	/// Asset names already added in FORM mode, so items that share an asset appear only once.
	/// </summary>
	private List<string> mAssetInMenu = new List<string>(); // need for style pages, we can have multiple for each form

	public HouseResData[] _PartData;

	public override void Initialize(UiInterface parentInt)
	{
		mMainUI = (UiMyHouse)parentInt;
		base.Initialize(parentInt);
	}

	/// <summary>
	/// Builds loading data for one store item according to the menu type. Trim and Glass use the
	/// asset name as texture, Skin uses the first texture name, and FORM (or an item whose asset is
	/// mFormPartName) gets up to four texture names. Anything else returns null, so the item is
	/// skipped.
	/// </summary>
	public CoBundleItemData GetItemUserDataStore(ItemsInStoreDataItemsAtStoreItem idata)
	{
		if ((mMenuType == MyHouseMenuType.Trim)
			|| mMenuType == MyHouseMenuType.Glass)
		{
			// STG save the name of the STG texture as the second texture
			return new HouseSTGItemData(idata.IconName, idata.AssetName, UiMyHouse.GetItemUnlockLevel(idata.ItemId));
		}
		else if (mMenuType == MyHouseMenuType.Skin)
		{			
			return new HouseSTGItemData(idata.IconName, idata.Texture[0].TextureName, UiMyHouse.GetItemUnlockLevel(idata.ItemId));
		}
		else if ((mMenuType == MyHouseMenuType.FORM) || (idata.AssetName == mFormPartName))
		{
			// style
			string tn1 = "";
			string tn2 = "";
			string tn3 = "";
			string tn4 = "";

			if (idata.Texture != null)
			{
				// A missing slot or name stays an empty string; an item with two textures leaves
				// tn3 and tn4 empty.
				if ((idata.Texture.Length > 0) && (idata.Texture[0].TextureName != null))
				{
					tn1 = idata.Texture[0].TextureName;
				}

				if ((idata.Texture.Length > 1) && (idata.Texture[1].TextureName != null))
				{
					tn2 = idata.Texture[1].TextureName;
				}

				if ((idata.Texture.Length > 2) && (idata.Texture[2].TextureName != null))
				{
					tn3 = idata.Texture[2].TextureName;
				}

				if ((idata.Texture.Length > 3) && (idata.Texture[3].TextureName != null))
				{
					tn4 = idata.Texture[3].TextureName;
				}
			}

			return new HouseStyleItemData(idata.IconName, tn1, tn2, tn3, tn4, idata.AssetName, UiMyHouse.GetItemUnlockLevel(idata.ItemId));
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Adds one menu item per store item in the current category, each non-interactive at first,
	/// and re-arms the page check.
	/// </summary>
	public void AddDefaultItems()
	{
		// add all items in menu
		StoreCategoryData cData = mStoreData.FindCategoryData(mCategoryID);

		if (mMenuType == MyHouseMenuType.FORM)
		{				
			// The asset name is recorded before the data is built, so it counts as added even when
			// the data is null.
			foreach (ItemsInStoreDataItemsAtStoreItem p in cData.mItems)
			{
				// dont' add if we already have it
				if (IsAssetInMenu(p.AssetName))
				{
					continue;
				}
				
				Debug.Log("Adding " + p.AssetName);
				mAssetInMenu.Add(p.AssetName);
				
				CoBundleItemData itemData = GetItemUserDataStore(p);
				if (itemData != null)
				{
					UiItem item = AddItem(CoBundleLoader.GetLoadingItemStatic(itemData));

					if (ProductStartup._ShowMenuItemID) 
						item.SetToolTip(p.ItemId.ToString(),_IDSkin, 0, -30, null);

					item.SetInteractive(false);
				}
			}
		}
		else
		{
			foreach (ItemsInStoreDataItemsAtStoreItem p in cData.mItems)
			{
				CoBundleItemData itemData = GetItemUserDataStore(p);
				if (itemData != null)
				{
					UiItem item = AddItem(CoBundleLoader.GetLoadingItemStatic(itemData));
					item.SetInteractive(false);
					if (ProductStartup._ShowMenuItemID) 
						item.SetToolTip(p.ItemId.ToString(),_IDSkin, 0, -30, null);
				}
			}
		}
		
		mItemInitialzied = true;
		mNeedPageCheck = true;
	}

	public void OnStoreLoaded(StoreData sd)
	{
		// Data for any other store ID is ignored, and the loading flags stay set until the house's
		// own store arrives.
		if (sd.mID == mMainUI._MyHouse._StoreID)
		{
			mMainUI.mLoadingItem.SetVisibility(false);
			mStoreData = sd;
			mStoreDataLoading = false;
			mStoreDataLoaded = true;

			AddDefaultItems();
		}
	}

	/// <summary>
	/// For example, FORM or STYLE with Roof gives 25 and Skin gives 26; an unlisted part type or
	/// menu type gives -1.
	/// </summary>
	public int GetCategoryID()
	{
		if (mMenuType == MyHouseMenuType.FORM ||
			mMenuType == MyHouseMenuType.STYLE)
		{
			switch (mPartType)
			{
			case HousePartType.Fundation:
				return 23;

			case HousePartType.Stairs:
				return 27;

			case HousePartType.Wall:
				return 29;

			case HousePartType.Roof:
				return 25;

			case HousePartType.Window:
				return 30;

			case HousePartType.Door:
				return 22;

			case HousePartType.Chimney:
				return 21;
			}
		}
		else if (mMenuType == MyHouseMenuType.Skin)
		{
			return 26;
		}
		else if (mMenuType == MyHouseMenuType.Trim)
		{
			return 28;
		}
		else if (mMenuType == MyHouseMenuType.Glass)
		{
			return 24;
		}

		return -1;
	}

	public bool IsAssetInMenu(string aname)
	{
		foreach (string a in mAssetInMenu)
		{
			if (a == aname)
			{
				return true;
			}	
		}
		
		return false;
	}

	public void ChangeCategory(HousePartType pt, MyHouseMenuType mt, bool forceChange)
	{
		if (!forceChange)
		{
			// Unless forced, repeating the current pair does nothing.
			if (mt == mMenuType && pt == mPartType)
			{
				return;
			}
		}
		
		mMenuType = mt;
		mPartType = pt;

		mCategoryID = GetCategoryID();

		// Clearing both lists keeps the FORM duplicate check from skipping assets of the new
		// category.
		ClearItems();
		mAssetInMenu.Clear();

		if (mStoreDataLoaded)
		{
			AddDefaultItems();
		}
		else if (mStoreDataLoading)
		{

		}
		else
		{
			// mStoreDataLoading stays true until OnStoreLoaded runs, so calls in between only
			// update mCategoryID, which that later fill uses.
			mStoreDataLoading = true;
			mMainUI.mLoadingItem.SetVisibility(true);
			ItemsInStoreData.Load(mMainUI._MyHouse._StoreID, _HouseStoreData.bytes,
				gameObject);
		}
	}

	public override void OnScrolled(float dir)
	{
		// Only a negative scroll direction re-arms the page check.
		if (dir < 0)
		{
			mNeedPageCheck = true;
		}

		base.OnScrolled(dir);
	}

	public override void MenuOnGUI()
	{
		if (!_Visible)
		{
			return;
		}

		if (!mItemInitialzied)
		{
			return;
		}

		if (mNeedPageCheck)
		{
			// On a page-check pass only the visible range is sent and nothing is drawn; drawing
			// resumes on the next GUI call.
			mNeedPageCheck = false;
			mMainUI._MyHouse.mBundleLoader.SetVisibleRange(this,GetTopItemIdx(), GetNumItemsPerPage());
		}
		else
		{
			base.MenuOnGUI();
		}
	}
	
	public override void MenuUpdate()
	{
		if (!_Visible)
		{
			return;
		}
		
		if (!mItemInitialzied)
		{
			return;
		}

		base.MenuUpdate();
	}

	public override void ProcessSelected(UiItem item, int idx)
	{
		base.ProcessSelected(item, idx);

		HouseItemData mItemData = (HouseItemData)item.GetUserData();

		if (mItemData.IsLocked())
		{			
			SnChannel.Play(mMainUI._LockedVO, "VO_Pool", false, null);
			Debug.LogError("Locked " + item.GetName());
			return;
		}

		// load selected object
		switch (mMenuType)
		{
		case MyHouseMenuType.FORM:

			HouseStyleItemData styleData = (HouseStyleItemData)item.GetUserData();
			mMainUI._MyHouse.SetPart(mMainUI.mSelectedType, styleData);
			// FormSelected is told whether the style has a prefab resource name.
			mMainUI.FormSelected((styleData._PrefabData._ResName.Length > 0));
			mMainUI._MyHouse.SetStyleSet(styleData);			
			break;

		case MyHouseMenuType.Trim:
			HouseSTGItemData trimData = (HouseSTGItemData)item.GetUserData();
			mMainUI._MyHouse.SetTrim(trimData._STGTexture._ResFullName);
			break;

		case MyHouseMenuType.Glass:
			HouseSTGItemData glassData = (HouseSTGItemData)item.GetUserData();
			mMainUI._MyHouse.SetGlass(glassData._STGTexture._ResFullName);
			break;

		case MyHouseMenuType.STYLE:
			HouseStyleItemData data = (HouseStyleItemData)item.GetUserData();
			mMainUI._MyHouse.SetStyleSet(data);
			break;

		case MyHouseMenuType.Skin:
			HouseSTGItemData skinData = (HouseSTGItemData)item.GetUserData();
			mMainUI._MyHouse.SetWallPaper(skinData._STGTexture._ResFullName);
			break;
		}

		// talk every so often on user style actions
		if (mMainUI.mGoodJobTimer > 0)
		{
			// Counts selections down; at zero a random _GoodJob clip plays and the timer restarts
			// at 0, 1 or 2. A restart at 0 ends the praise, since only positive values count down.
			mMainUI.mGoodJobTimer--;

			if (mMainUI.mGoodJobTimer == 0)
			{
				mMainUI.mGoodJobTimer = Random.Range(0,3);
				SnChannel.Play(mMainUI._GoodJob[Random.Range(0,mMainUI._GoodJob.Length)], "VO_Pool", false, null);
			}
		}
	}
}
