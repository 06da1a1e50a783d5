using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills a menu from a data table and loads the menu items' resources as they come into view.
/// LoadMainTable reads the table (_MasterTbl), then OnMainTableLoaded and CreateAndLoadBundleList:
/// a loading item in mMenu for each record that IsRecordInMenu takes (its icon tfIcon and rollover
/// voice tfRolloverVO as full resource names), and the page in view starts loading. SetVisibleRange
/// loads the resources of a menu's items in view (each item's CoBundleItemData); OnAllBundlesLoaded
/// follows once all the menu's items have theirs. While the loader is locked (SetLocked), a record
/// with tfLocked set is left out of the menu, unless _ForceUnlockAll unlocks every menu.
/// </summary>
public class CoBundleLoader
{
	public static bool	_ForceUnlockAll		= false;
	
	public UtTable		_MasterTbl;
	/// <summary>
	/// The menu CreateAndLoadBundleList fills.
	/// </summary>
	public UiMenu		mMenu;
	
	private bool		mLocked				= false;
	private UiMenu		mLoadingMenu;
	
	/// <summary>
	/// Reads the table inTableName of the data file at inPath; OnMainTableLoaded follows.
	/// </summary>
	public void LoadMainTable(string inPath, string inTableName)
	{
		TextAsset file = (TextAsset)Resources.Load(inPath, typeof(TextAsset));
		if (file == null)
		{
			Debug.LogError("Menu table file " + inPath + " not found");
			return;
		}
		Dictionary<string, UtTable> tables = new Dictionary<string, UtTable>();
		UtDataIO.TableCollectionResAssign(file.bytes, tables);
		if (!tables.TryGetValue(inTableName, out _MasterTbl))
		{
			Debug.LogError("Menu table file " + inPath + " has no table " + inTableName);
			return;
		}
		OnMainTableLoaded();
	}
	
	public virtual void OnMainTableLoaded()
	{
		CreateAndLoadBundleList();
	}
	
	/// <summary>
	/// Makes the menu's items from the table's records and loads the page in view.
	/// </summary>
	public virtual void CreateAndLoadBundleList()
	{
		int icon = _MasterTbl.GetFieldIndex("tfIcon");
		int vo = _MasterTbl.GetFieldIndex("tfRolloverVO");
		for (int i = 0; i < _MasterTbl.GetRecordCount(); i++)
		{
			if (!IsRecordInMenu(_MasterTbl, i))
			{
				continue;
			}
			CoBundleItemData data = new CoBundleItemData();
			data._ItemTextureData.Init(_MasterTbl.GetValue<string>(icon, i));
			data._ItemRVOData.Init((vo < 0) ? null : _MasterTbl.GetValue<string>(vo, i));
			UiItem item = mMenu.AddItem(GetLoadingItemStatic(data));
			item.SetInteractive(false);
		}
		SetVisibleRange(mMenu, mMenu.GetTopItemIdx(), mMenu.GetNumItemsPerPage());
	}
	
	/// <summary>
	/// Whether the record gets a menu item: all do but the locked ones while the loader is locked.
	/// </summary>
	public virtual bool IsRecordInMenu(UtTable table, int recIdx)
	{
		int locked = table.GetFieldIndex("tfLocked");
		return !mLocked || _ForceUnlockAll || locked < 0 || table.GetValue<int>(locked, recIdx) == 0;
	}
	
	public void SetLocked(bool t)
	{
		mLocked = t;
	}
	
	/// <summary>
	/// Starts loading the resources of the inCount items of inMenu from inTop that have not started.
	/// </summary>
	public void SetVisibleRange(UiMenu inMenu, int inTop, int inCount)
	{
		mLoadingMenu = inMenu;
		for (int i = inTop; i < inTop + inCount && i < inMenu.GetNumItems(); i++)
		{
			CoBundleItemData data = inMenu.FindItemAt(i).GetUserData() as CoBundleItemData;
			if (data != null && !data.mLoadStarted)
			{
				data.mLoadStarted = true;
				data.mLoader = this;
				data.LoadResource();
			}
		}
	}
	
	/// <summary>
	/// One item's resources are in; when all of the menu's are, OnAllBundlesLoaded.
	/// </summary>
	internal void OnItemLoaded()
	{
		foreach (UiItem item in mLoadingMenu.mItems)
		{
			CoBundleItemData data = item.GetUserData() as CoBundleItemData;
			if (data != null && !data.mLoaded)
			{
				return;
			}
		}
		OnAllBundlesLoaded();
	}
	
	/// <summary>
	/// All the items' resources are in.
	/// </summary>
	public virtual void OnAllBundlesLoaded()
	{
	}
	
	/// <summary>
	/// A menu item for the data, showing the cursor manager's loading picture until the data's
	/// resources are in.
	/// </summary>
	public static UiItem GetLoadingItemStatic(CoBundleItemData data)
	{
		UiItem item = UiCursorManager.pCursorManager.DuplicateItem("Loading");
		item.SetVisibility(true);
		item.SetUserData(data);
		data.mItem = item;
		return item;
	}
}
