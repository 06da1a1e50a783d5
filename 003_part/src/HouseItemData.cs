/*
 * Describes house items that appear as buttons, each with the gold level that unlocks it and the
 * pixel size of its button. The three subclasses download no bundle: LoadResource calls
 * OnBundleReady directly, which fetches the icon and the textures or geometry by name from
 * MyHouse.mHouseManager and then calls OnAllDownloaded. OnAllDownloaded runs the base behavior,
 * then sizes the button and puts a lock icon on it while IsLocked holds. Each subclass's CopyData
 * copies the inherited data first, then its own resource descriptions.
 */
using UnityEngine;

//  ==============================================================================

public class HouseItemData : CoBundleItemData
{
	public int	_UnlockLevel;
	/// <summary>
	/// Used as both the width and the height of the button in OnAllDownloaded.
	/// </summary>
	public float _Scale = 78;
	
	/// <summary>
	/// Reads and writes CoBundleLoader's static flag, so setting it here changes the flag for
	/// everything else that reads it.
	/// </summary>
	public static bool		_UnlockAll		{ get { return CoBundleLoader._ForceUnlockAll; } set { CoBundleLoader._ForceUnlockAll = value; } }
	
	public bool IsLocked()
	{
		if (_UnlockAll)
			return false;
		// The comparison is strictly greater. With _UnlockLevel 5 the item is locked at 4 gold and
		// unlocked at 5 or more; _UnlockAll skips the check entirely.
		return (_UnlockLevel > ProductData.pInstance.Gold);
	}

	//	======================================================

    public override void OnAllDownloaded()
    {
		// pass to base for normal bundle behavior
		base.OnAllDownloaded();
    	
		// The button is sized only after the base call has run.
		UiItem btn = GetItem();
		btn.SetScaleInPixels(_Scale, _Scale);
    	
    	if (IsLocked())
		{
			// A locked item gets a 20 by 20 lock icon, centered on the button and added as its
			// child; the icon takes no input itself.
			UiItem iCraftLock = new UiItem(UiMyHouse._LockTextureStatic, 20, 20, 0);
			iCraftLock.SetCenterReg(true);
			iCraftLock.SetInteractive(false);
			btn.AddChildItem(iCraftLock);
			btn.SetInteractive(true);
		}
		
		btn.SetInteractive(true);
    }
}

//  ==============================================================================

public class HouseSTGItemData : HouseItemData
{
	public ItemTextureResData	_STGTexture						= new ItemTextureResData();
	
	public HouseSTGItemData() {}
	
	//	======================================================
		
	public HouseSTGItemData(string iconTex, string texName, int unlockLevel)
	{
		_UnlockLevel =		unlockLevel;
		// The iconTex name only initializes the icon data; OnBundleReady later loads the icon by
		// the STG texture's name instead.
		_ItemTextureData.Init(iconTex);
		_ItemRVOData.Init(null);
		_STGTexture.Init(texName);
	}

	//	======================================================
		
	public void CopyData(HouseSTGItemData s)
	{
		// Copies the inherited item data first, then the STG texture's description.
		base.CopyData(s);
		_STGTexture.CopyData(s._STGTexture);
	}
	
	//	======================================================
		
	public override void LoadResource()
	{
		// No bundle is fetched. An empty URL and a null bundle go straight to OnBundleReady, which
		// does not read either of them.
		OnBundleReady("", null);
	}
	
	//	======================================================

	public override void OnBundleReady(string inURL, RsBundle bd)
	{
		// The icon and the full texture are both looked up by the same STG texture name.
		_ItemTextureData._Texture = MyHouse.mHouseManager.LoadIcon(_STGTexture._ResFullName);
		_STGTexture._Texture = MyHouse.mHouseManager.LoadTexture(_STGTexture._ResFullName);
		// Called last, after every texture field has been assigned.
		OnAllDownloaded();
	}
}

//  ==============================================================================

public class HouseFormItemData : HouseItemData
{
	public ItemPrefabResData	_PrefabData						= new ItemPrefabResData();
	public ItemTextureResData	_Style							= new ItemTextureResData();
	public string				_StyleTableName					= "";
	
	public HouseFormItemData() {}
	
	//	======================================================
		
	public HouseFormItemData(string iconTex, string geoName, string styleTableName, string styleTex, int unlockLevel)
	{
		_UnlockLevel =		unlockLevel;
		_ItemTextureData.Init(iconTex);
		_ItemRVOData.Init(null);
		_StyleTableName =	styleTableName;
		_PrefabData.Init(geoName);
		_Style.Init(styleTex);
	}

	//	======================================================

	public void CopyData(HouseFormItemData s)
	{
		base.CopyData(s);
		// The style table name is copied as a string; the prefab and style descriptions copy
		// through their own CopyData.
		_StyleTableName =	s._StyleTableName;
		_PrefabData.CopyData(s._PrefabData);
		_Style.CopyData(s._Style);
	}

	//	======================================================
		
	public override void LoadResource()
	{
		Debug.LogError("sadasdasdas");
		OnBundleReady("", null);
	}
	
	//	======================================================

	public override void OnBundleReady(string inURL, RsBundle bd)
	{
		// The icon is looked up by the geometry's name, not by the iconTex given to the
		// constructor. The outcome is logged as an error whether or not the icon is found.
		_ItemTextureData._Texture = MyHouse.mHouseManager.LoadIcon(_PrefabData._ResFullName);
		if (_ItemTextureData._Texture == null)
			Debug.LogError("Icon not found = " + _PrefabData._ResFullName);
		else
			Debug.LogError("Icon found = " + _PrefabData._ResFullName + " = " + _ItemTextureData._Texture.name);
		_PrefabData._Prefab = MyHouse.mHouseManager.LoadGeom(_PrefabData._ResFullName);
		_Style._Texture = MyHouse.mHouseManager.LoadTexture(_Style._ResFullName);
		OnAllDownloaded();
	}
}

//  ==============================================================================

public class HouseStyleItemData : HouseItemData
{
	public ItemPrefabResData	_PrefabData						= new ItemPrefabResData();
	public ItemTextureResData	_Style							= new ItemTextureResData();
	public ItemTextureResData	_Skin							= new ItemTextureResData();
	public ItemTextureResData	_Glass							= new ItemTextureResData();
	public ItemTextureResData	_Trim							= new ItemTextureResData();
	
	public HouseStyleItemData() {}
	
	//	======================================================
		
	public HouseStyleItemData(string iconTex, string styleTex, string skinTex, string trimTex, string glassTex, string geoName, int unlockLevel)
	{
		// Parameters arrive as style, skin, trim, glass, then geometry; trimTex goes to _Trim and
		// glassTex to _Glass, so callers must pass trim before glass.
		_UnlockLevel =		unlockLevel;
		_ItemTextureData.Init(iconTex);	
		_ItemRVOData.Init(null);
		_Style.Init(styleTex);
		_Skin.Init(skinTex);
		_Glass.Init(glassTex);
		_Trim.Init(trimTex);
		_PrefabData.Init(geoName);
	}

	//	==========================================================

	public void CopyData(HouseStyleItemData s)
	{
		base.CopyData(s);
		_Style.CopyData(s._Style);
		_Skin.CopyData(s._Skin);
		_Glass.CopyData(s._Glass);
		_Trim.CopyData(s._Trim);
		_PrefabData.CopyData(s._PrefabData);
	}
	
	//	==========================================================

	public override void LoadResource()
	{
		OnBundleReady("", null);
	}
	
	//	======================================================

	public override void OnBundleReady(string inURL, RsBundle bd)
	{
		_ItemTextureData._Texture = MyHouse.mHouseManager.LoadIcon(_Style._ResFullName);
		// When no icon exists under the style's name, the geometry's name is tried; if both
		// lookups fail, the icon stays null.
		if (_ItemTextureData._Texture == null)
			_ItemTextureData._Texture = MyHouse.mHouseManager.LoadIcon(_PrefabData._ResFullName);
		_PrefabData._Prefab = MyHouse.mHouseManager.LoadGeom(_PrefabData._ResFullName);
		_Style._Texture = MyHouse.mHouseManager.LoadTexture(_Style._ResFullName);
		_Skin._Texture = MyHouse.mHouseManager.LoadTexture(_Skin._ResFullName);
		_Glass._Texture = MyHouse.mHouseManager.LoadTexture(_Glass._ResFullName);
		_Trim._Texture = MyHouse.mHouseManager.LoadTexture(_Trim._ResFullName);
		
		OnAllDownloaded();	
	}
}
