/*
 * Builds and customizes a player house from per-part geometry plus style, wallpaper, glass and
 * trim textures. MyHouse keeps one UserPartData per HousePartType. OnHouseDataReady copies saved
 * resource names into those parts, CreateUserHouse instantiates geometry from the names, and
 * UpdateHouseData writes the names back. UserPartData instantiates a part's prefab and puts
 * textures on materials whose names contain skintex, trimtex or glasstex. It remembers each name
 * so ReapplySTG can restore the textures after the geometry changes. Parts hang under bones of a
 * parent part, window prefabs are cloned once per parent bone path, and the static
 * UserPartData.mCheckDiff flag turns off the unchanged-name early returns during bulk reapplies
 * and must be restored afterwards.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// State of one house part: its instantiated geometry, the resource names applied to it and, for
/// windows, the clones placed on parent bones.
/// </summary>
[Serializable]
public class UserPartData
{
	public HousePartType 	mType = HousePartType.Roof;
	/// <summary>
	/// NUMPARTS means no parent part; SetParentType derives the real value from the first bone
	/// path.
	/// </summary>
	public HousePartType 	mParentType = HousePartType.NUMPARTS;
	
	/// <summary>
	/// An empty name means nothing is applied. The string setters load a resource only when
	/// Split('/') yields exactly three segments, e.g. "a/b/c".
	/// </summary>
	public string mGeoName		= "";
	public string mStyleName	= "";
	public string mWallPaperName	= "";
	public string mGlassName 	= "";
	public string mTrimName 	= "";
	
	public MyHouse 	mMyHouse;
	
	public Transform  mPart;
	
	/// <summary>
	/// Ten slots filled in order by MyHouse.UpdateWindows, one clone per resolved parent bone; null
	/// slots are skipped everywhere.
	/// </summary>
	public Transform[] mWidnowList;
	
	/// <summary>
	/// Returns false only when the name is unchanged and mCheckDiff is on; otherwise it returns
	/// true, and a null prefab clears the stored data instead. Any earlier instance is not
	/// destroyed here; SetPart calls DestroyInstance first.
	/// </summary>
	public bool 	SetGeom(Transform prefab, string resname)
	{
		if (mGeoName == resname && mCheckDiff) return false;
		
		if(prefab != null)
		{
			mPart = (Transform)GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
			// If the new instance has a material named with skintex, that material is switched to
			// the House_2LayerAlphaBlend shader.
			int rIndex = UtUtilities.FindMaterialIdx(mPart.gameObject, "skintex");
			if(rIndex >= 0)
			{
				UtUtilities.SetMaterialShader(mPart.gameObject, rIndex, "House_2LayerAlphaBlend");
			}
			
			if (mPart == null)
				Debug.LogError("House part Instance failed " + mType + " = " + resname);
		
			mGeoName = resname;
			mPart.name = resname;
			// Each part gets an ObHouseClickable rooted at the house object's ObClickable, so
			// mouse events on a part can be forwarded to the house.
			ObHouseClickable rClickable = (ObHouseClickable)mPart.gameObject.AddComponent("ObHouseClickable");
			rClickable.SetRoot((ObClickable)mMHObject.GetComponent("ObClickable"));
			rClickable._UseGlobalActive = true;
			rClickable.mMyHouse = mMyHouse;
			
			Component[] renderers = mPart.gameObject.GetComponentsInChildren(typeof(Renderer));
			if(renderers != null && renderers.Length > 0)
			{
				// ObPhotogenic goes only on the first renderer found.
				ObPhotogenic photogenic = (ObPhotogenic)renderers[0].gameObject.AddComponent("ObPhotogenic");
				photogenic._Name = "MyHouse";
			}
			else
			{
				Debug.LogError("House part " + mPart.name + " missing renderer");
			}
		}
		else
		{
			ClearData();
		}
		return true;
	}
	
	
	/// <summary>
	/// Only a three-segment name is loaded through the house manager; any other name, including an
	/// empty one, clears the part through SetGeom(null, "").
	/// </summary>
	public bool 	SetGeom(string resname)
	{
		if (mGeoName == resname && mCheckDiff) return false;
		
		string[] data = resname.Split('/');
		if (data.Length == 3)
		{
				
			return SetGeom(MyHouse.mHouseManager.LoadGeom(resname), resname);
		}
		
		return SetGeom(null, "");

	}
	
	/// <summary>
	/// A malformed name returns false and leaves mTrimName unchanged, unlike SetGeom, which clears.
	/// </summary>
	public bool SetTrim(string 		resname)
	{
		if (resname == mTrimName && mCheckDiff) return false;
		
		string[] data = resname.Split('/');
		if (data.Length == 3)
		{
			return SetTrim(MyHouse.mHouseManager.LoadTexture(resname), resname);
		}
		return false;
		
	}
	/// <summary>
	/// The name is stored before the texture is applied, so it is kept even if no material matches.
	/// For windows every clone is tried and the result is true if any matched; the window prefab in
	/// mPart is not touched.
	/// </summary>
	public bool SetTrim(Texture tex, string resname)
	{
		if (resname == mTrimName && mCheckDiff) return false;
		
		mTrimName = resname;
		if(mType == HousePartType.Window)  
		{
			bool rSet = false;
			foreach (Transform rObj in mWidnowList)
			{
				if (rObj != null)
					rSet |= SetMatTexture(rObj, tex, "trimtex");
			}
			return rSet;
		}
		
		return SetMatTexture(mPart, tex, "trimtex");
	}
	
	
	public bool SetGlass(string 		resname)
	{
		if (resname == mGlassName && mCheckDiff) return false;
		
		string[] data = resname.Split('/');
		if (data.Length == 3)
		{
			return SetGlass(MyHouse.mHouseManager.LoadTexture(resname), resname);
		}
		return false;
	}

	/// <summary>
	/// Same pattern as SetTrim(Texture, string), aimed at materials whose name contains glasstex.
	/// </summary>
	public bool SetGlass(Texture tex, string resname)
	{
		if (resname == mGlassName && mCheckDiff) return false;
		
		mGlassName = resname;
		
		if(mType == HousePartType.Window)  
		{
			bool rSet = false;
			foreach (Transform rObj in mWidnowList)
			{
				if (rObj != null)
					rSet |= SetMatTexture(rObj, tex, "glasstex");
			}
			return rSet;
		}
		
		return SetMatTexture(mPart, tex, "glasstex");
	}
	
	public bool SetStyle(Texture 	tex, string resname)
	{
		if (resname == mStyleName && mCheckDiff) return false;
		mStyleName = resname;
		if(mType == HousePartType.Window)  
		{
			bool rSet = false;
			foreach (Transform rObj in mWidnowList)
			{
				if (rObj != null)
					rSet |= SetMatTexture(rObj, tex, "skintex");
			}
			return rSet;
		}
			
		return  SetMatTexture(mPart, tex, "skintex");
	}
	/// <summary>
	/// An empty name is passed on with a null texture, which sets the skintex material's texture to
	/// null; other malformed names return false.
	/// </summary>
	public bool SetStyle(string resname)
	{
		if (resname == mStyleName && mCheckDiff) return false;
		
		if (resname.Length == 0) return SetStyle(null, "");
		
		string[] data = resname.Split('/');
		if (data.Length == 3)
		{
			return SetStyle(MyHouse.mHouseManager.LoadTexture(resname), resname);
		}
		return false;
	}	
	
	public bool SetWallPaper(string 	resname)
	{
		if (resname == mWallPaperName && mCheckDiff) return false;
		
		string[] data = resname.Split('/');
		if (data.Length == 3)
		{
			return SetWallPaper(MyHouse.mHouseManager.LoadTexture(resname), resname);
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Wallpaper is not set per material: it sets one global shader texture, so the last part to
	/// call wins, and it returns true whenever the name differs.
	/// </summary>
	public bool SetWallPaper(Texture 	tex, string resname)
	{
		if (resname == mWallPaperName && mCheckDiff) return false;
		
		mWallPaperName = resname;
		Shader.SetGlobalTexture("_HouseMultiLayerGlobal", tex);
		return true;
	}
	
	
	/// <summary>
	/// Walks up from t and returns the first object whose name contains RS_. The loop stops once
	/// parent is null, so the top-most transform itself is never checked; otherwise the result is
	/// null.
	/// </summary>
	private GameObject  FindPartObject(Transform t)
	{
		for (Transform lChild = t; lChild.parent != null; lChild = lChild.parent)
		{
			if (lChild.gameObject.name.Contains("RS_"))
				return lChild.gameObject;	
		}
		return null;
	}
	
	
	/// <summary>
	/// Textures only renderers whose nearest RS_ ancestor has obj's name, and only the first
	/// matching material of the first matching renderer. Renderer.materials returns per-renderer
	/// material instances.
	/// </summary>
	public bool	SetMatTexture(Transform obj, Texture tex, string matName)
	{
		if (obj == null) return false;
		
		Component[] lComps = obj.GetComponentsInChildren(typeof(Renderer));
		
		foreach (Component lComp in lComps)
		{
			if ( FindPartObject(lComp.transform).name == obj.name)
			{
				Renderer r = (Renderer)lComp;
				int l = r.materials.Length;
				for (int n = 0; n < l; ++n)
				{
					if ( r.materials[n].name.Contains(matName))
					{
						r.materials[n].mainTexture = tex;
						return true;
					}
				}
			}
		}
		return false;
	}

	
	public void 			DestroyInstance()
	{
		// For windows, mPart holds the prefab itself (see MyHouse.SetPart), so only the clones are
		// destroyed and the reference is dropped.
		if (mType == HousePartType.Window)
		{
			DestroyWindowInstance();
			mPart = null;
		}
		else
		{
			if(mPart != null && mPart.gameObject)
			{
				GameObject.Destroy(mPart.gameObject);
				mPart = null;
			}
		}
	}
	
	public void	DestroyWindowInstance()
	{
		int l = mWidnowList.Length;
		for (int n = 0; n < l; ++n)
		{
			if(mWidnowList[n] != null)
			{
				GameObject.Destroy(mWidnowList[n].gameObject);
				mWidnowList[n] = null;
			}
		}
	}
	
	/// <summary>
	/// Paths of the form PartName/bone/..., taken from MyHouse._ParentBoneInfo.
	/// </summary>
	public	string  [] mParentBoneList;
	
	/// <summary>
	/// Only the first path decides the parent: "Wall/a/b" gives Wall. With no paths the parent is
	/// NUMPARTS.
	/// </summary>
	public  void	SetParentType()
	{
		if (mParentBoneList == null || mParentBoneList.Length == 0) 
		{
			mParentType = HousePartType.NUMPARTS;
			return;
		}
		
		string[] rPath = mParentBoneList[0].Split('/');
		
		mParentType = MyHouse.GetPartType(rPath[0]);
	}
	
	
	/// <summary>
	/// Callers switch mCheckDiff off first; otherwise every setter would see the stored name and
	/// return early. Style is always reapplied, even when empty, which nulls skintex; the other
	/// three only when a name is set.
	/// </summary>
	public void		ReapplySTG()
	{
		if (mPart == null && mWidnowList == null) return;
		
		SetStyle(mStyleName);
		if (mWallPaperName.Length > 0)
			SetWallPaper(mWallPaperName);
		if (mGlassName.Length > 0)
			SetGlass(mGlassName);
		if (mTrimName.Length > 0)
			SetTrim(mTrimName);
	}
	
	public UserPartData(MyHouse house)
	{
		// Ten is the most window clones UpdateWindows can store.
		mWidnowList = new Transform[10];
		for (int n = 0; n < 10; ++n)
		{
			mWidnowList[n] = null;
		}
		mMyHouse = house;
	}
	/// <summary>
	/// Shared by all parts: when true, setters skip work if the name equals the stored one. Code
	/// that turns it off restores it afterwards.
	/// </summary>
	public static bool mCheckDiff = true;
	
	public void	ClearData()
	{
		ClearData(true);
	}
	/// <summary>
	/// Passing false keeps the geometry reference and name and resets only the texture names.
	/// Neither overload destroys objects.
	/// </summary>
	public void	ClearData(bool clearPart)
	{
		if (clearPart)
		{
			mPart = null;
			mGeoName = "";
		}
		mStyleName = "";
		mWallPaperName = "";
	
		mGlassName = "";
		mTrimName = "";
	}
	
	/// <summary>
	/// House root GameObject; its ObClickable becomes the root of every part clickable.
	/// </summary>
	public GameObject 		mMHObject;
}

/// <summary>
/// Inspector entry listing, for one part type, the bone paths it attaches to.
/// </summary>
[Serializable]
public class MhParentBoneData
{
	public MhParentBoneData()
	{
		
	}
	public	HousePartType	 	_Type;
	public	string [] 				_ParentBones;
}

/// <summary>
/// mUserParts is indexed by (int)HousePartType, from 0 up to NUMPARTS - 1.
/// </summary>
public class MyHouse : MonoBehaviour
{
	public MhParentBoneData[]			_ParentBoneInfo;
	public UiMyHouse mUI;
	public UserPartData []  		mUserParts;
	private HouseData 				mHouseData 		= null;

	public bool						mModified		= false;

	public MhBundleLoader mBundleLoader;
	private MhUserBundleLoader mUserLoader;
	/// <summary>
	/// Static, set in Start from the object named PfHouseManager, and used by UserPartData to load
	/// geometry and textures.
	/// </summary>
	public static HouseManager 		mHouseManager= null;
	
	
	
	private ObClickable mClickeableObj;
	
	
	/// <summary>
	/// Trim and glass are house-wide and are saved as DEFAULT_TRIM and DEFAULT_GLASS.
	/// </summary>
	public string mGlobalTrim = "";
	public int _StoreID = 4;
	public string mGlobalGlass = "";
	

	/// <summary>
	/// Instantiates each part that has a geometry name, with the prefab looked up by name in the
	/// house manager, and reapplies its textures. mCheckDiff stays off for the loop, because the
	/// names set by OnHouseDataReady already equal the stored ones and would otherwise be skipped.
	/// ObStatus is marked ready at the end, even if some lookups failed.
	/// </summary>
	public bool CreateUserHouse()
	{
		UserPartData.mCheckDiff = false;
		int l = (int)HousePartType.NUMPARTS;

		for (int n = 0; n < l; ++n)
		{
			if  (mUserParts[n] == null || mUserParts[n].mGeoName.Length == 0)
				continue;
			
			Transform rPart = null;
			 
			if (mHouseManager != null)
			{
				HouseManager.HouseItem hp = mHouseManager.GetItem(mUserParts[n].mGeoName);
				if(hp != null)
				{
					rPart = ((GameObject)hp._Object).transform;
				}
				else
				{
					Debug.LogError("ERROR: OnBundleReady - Failed to find house item: " + mUserParts[n].mGeoName);
				}
			}
			else
			{
				Debug.LogError("ERROR: OnBundleReady - No house manager defined!!" );
			}
			
			SetPart((HousePartType)n, rPart, mUserParts[n].mGeoName); 
			
			mUserParts[n].ReapplySTG();
		}
		UserPartData.mCheckDiff = true;
		
		ObStatus rStatus = (ObStatus)GetComponent("ObStatus");
		rStatus.pIsReady = true;
		
	return true;
	}
	
	public void LoadDefaultHouse()
	{
		mUserLoader.LoadMainTable("RS_SHARED/TbHouseParts.xml",
						  			"tnHouseDefault");
	}
	/// <summary>
	/// Keys are the part type name plus a suffix, e.g. Roof_GEO, Roof_STL, Roof_SKN, Roof_GLS,
	/// Roof_TRM. EMPTY is stored as an empty string. A missing texture key leaves "N/A", which the
	/// string setters later ignore because it is not three segments.
	/// </summary>
	public void OnHouseDataReady(HouseData hd)
	{
		mHouseData = hd;
		Debug.Log("-&&&&&&&&&&&&&  House Parts reaady");
		int l = (int)HousePartType.NUMPARTS;
		mModified = false;
		for (int n = 0; n < l; ++n)
		{
			mUserParts[n].ClearData();
			mUserParts[n].mGeoName 		= hd.FindPart((((HousePartType)n).ToString() + "_GEO"), "N/A");
			string[] data = mUserParts[n].mGeoName.Split('/');
			// && binds tighter than ||: the default house is loaded when the key is missing, or
			// when the name has fewer than three segments and is not EMPTY. Parts before the
			// failing one have already been overwritten.
			if (mUserParts[n].mGeoName == "N/A" || data.Length < 3 && mUserParts[n].mGeoName != "EMPTY")
			{
				LoadDefaultHouse();
				return;
			}
			if (mUserParts[n].mGeoName == "EMPTY") mUserParts[n].mGeoName = "";
			
			mUserParts[n].mStyleName 	= hd.FindPart((((HousePartType)n).ToString() + "_STL"), "N/A");
			if (mUserParts[n].mStyleName == "EMPTY") mUserParts[n].mStyleName = "";
			mUserParts[n].mWallPaperName= hd.FindPart((((HousePartType)n).ToString() + "_SKN"), "N/A");
			if (mUserParts[n].mWallPaperName == "EMPTY") mUserParts[n].mWallPaperName = "";
			mUserParts[n].mGlassName 	= hd.FindPart((((HousePartType)n).ToString() + "_GLS"), "N/A");
			if (mUserParts[n].mGlassName == "EMPTY" ) mUserParts[n].mGlassName = "";
			mUserParts[n].mTrimName 	= hd.FindPart((((HousePartType)n).ToString() + "_TRM"), "N/A");
			if (mUserParts[n].mTrimName == "EMPTY" ) mUserParts[n].mTrimName = "";
		}
		
		mGlobalGlass = hd.FindPart("DEFAULT_GLASS", "");
		mGlobalTrim = hd.FindPart("DEFAULT_TRIM", "");

		// The bundle load starts only after every part has valid names.
		mUserLoader.CreateAndLoadBundleList();
	}
	
	/// <summary>
	/// The array holds five entries per part, in GEO, STL, SKN, GLS, TRM order, plus DEFAULT_GLASS
	/// and DEFAULT_TRIM, so its length is NUMPARTS*5+2.
	/// </summary>
	public void	UpdateHouseData()
	{
		int l = (int)HousePartType.NUMPARTS;
		mModified = false;
		if (mHouseData == null)
		{
			mHouseData = new HouseData();
		}
		
		mHouseData.Part = new  HouseDataPart[(int)HousePartType.NUMPARTS * 5 + 2];
		
		int lCount = 0;
		for (int n = 0; n < l; ++n)
		{
			mHouseData.Part[lCount] = new HouseDataPart();
			mHouseData.Part[lCount].PartTypes = ((HousePartType)n).ToString() + "_GEO";
			mHouseData.Part[lCount].PartNames = mUserParts[n].mGeoName;
			++lCount;
			
			mHouseData.Part[lCount] = new HouseDataPart();
			mHouseData.Part[lCount].PartTypes = ((HousePartType)n).ToString() + "_STL";
			mHouseData.Part[lCount].PartNames = mUserParts[n].mStyleName;
			++lCount;
			
			mHouseData.Part[lCount] = new HouseDataPart();
			mHouseData.Part[lCount].PartTypes = ((HousePartType)n).ToString() + "_SKN";
			mHouseData.Part[lCount].PartNames = mUserParts[n].mWallPaperName;
			++lCount;
			
			mHouseData.Part[lCount] = new HouseDataPart();
			mHouseData.Part[lCount].PartTypes = ((HousePartType)n).ToString() + "_GLS";
			mHouseData.Part[lCount].PartNames = mUserParts[n].mGlassName;
			++lCount;
			
			mHouseData.Part[lCount] = new HouseDataPart();
			mHouseData.Part[lCount].PartTypes = ((HousePartType)n).ToString() + "_TRM";
			mHouseData.Part[lCount].PartNames = mUserParts[n].mTrimName;
			++lCount;
		}
		
		mHouseData.Part[lCount] = new HouseDataPart();
		mHouseData.Part[lCount].PartTypes = "DEFAULT_GLASS";
		mHouseData.Part[lCount].PartNames = mGlobalGlass;
		++lCount;
		
		mHouseData.Part[lCount] = new HouseDataPart();
		mHouseData.Part[lCount].PartTypes = "DEFAULT_TRIM";
		mHouseData.Part[lCount].PartNames = mGlobalTrim;
		++lCount;
		
		
		// Empty names are saved as EMPTY, which OnHouseDataReady turns back into an empty string;
		// mUserParts is not changed.
		foreach (HouseDataPart p in mHouseData.Part)
		{
			if (p.PartNames.Length == 0) p.PartNames = "EMPTY";
		}
		
		HouseData.Save();
	}
	
	/// <summary>
	/// Returns the bones of the first entry with this type, or null if there is none, which
	/// SetParentType treats as no parent.
	/// </summary>
	public string[] GetParentBonePath(HousePartType ptype)
	{
		for (int n = 0; n < _ParentBoneInfo.Length; ++n)
		{
			if (_ParentBoneInfo[n]._Type == ptype) 
			{
				return _ParentBoneInfo[n]._ParentBones;
			}
		}
		return null;
	}

	// Use this for initialization
	private void Start () 
	{
		
		GameObject rHouseManager = GameObject.Find("PfHouseManager");
		if (rHouseManager != null)
		{
			// If the object is not found, the static manager keeps its earlier value.
			mHouseManager = rHouseManager.GetComponent(typeof(HouseManager)) as HouseManager;
		}
		
		mUI = (UiMyHouse)transform.Find("PfUiMyHouse").gameObject.GetComponent("UiMyHouse");
		mUI._MyHouse = this;
		mClickeableObj = (ObClickable)gameObject.GetComponent("ObClickable");
		int l = (int)HousePartType.NUMPARTS;
		mUserParts =  new UserPartData[l];
		
		for (int n = 0; n < l; ++n)
		{
			// Each part is created with its type, the house root and its parent bone list, then
			// derives its parent type.
			mUserParts[n] = new UserPartData(this);
			mUserParts[n].mType = (HousePartType)n;
			
			mUserParts[n].mMHObject = gameObject;
			mUserParts[n].mParentBoneList = GetParentBonePath((HousePartType)n);
			mUserParts[n].SetParentType();
		}
		
		mUserLoader  = new MhUserBundleLoader();
		
		mUserLoader._MyHouose = this;
		
		mBundleLoader = new MhBundleLoader();
		mBundleLoader.mMyHouse = this;
		
		
		mBundleLoader.SetLocked(true);
		
		HouseData.Init(gameObject);
	}
	
	
	/// <summary>
	/// Maps the first segment of a bone path to a part type; Fundation and Foundation both give
	/// Fundation. Unknown names are logged and return NUMPARTS.
	/// </summary>
	public static HousePartType GetPartType(string n)
	{
		if (n == "Chimney") return HousePartType.Chimney;
		if (n == "Door") return HousePartType.Door;
		if (n == "Fundation") return HousePartType.Fundation;
		if (n == "Foundation") return HousePartType.Fundation;
		if (n == "Roof") return HousePartType.Roof;
		if (n == "Stairs") return HousePartType.Stairs;
		if (n == "Wall") return HousePartType.Wall;
		if (n == "Window") return HousePartType.Window;
		
		Debug.LogError("Unknown part type name = " + n);
		return HousePartType.NUMPARTS;
	}

	/// <summary>
	/// Old clones are destroyed first. The window part's mPart holds the prefab, and one clone is
	/// placed under each parent bone that resolves. Nothing is placed unless both a window prefab
	/// and a wall instance exist.
	/// </summary>
	public void UpdateWindows()
	{	
		UserPartData ud = mUserParts[(int)HousePartType.Window];
		ud.DestroyWindowInstance();
		Transform part = ud.mPart;
		if (part == null) return;
		
		Transform Wall = mUserParts[(int)HousePartType.Wall].mPart;
		if (Wall == null) return;
		
		int currWindow = 0;
		
		// Slots fill in the order of resolved paths, so unresolved paths leave no gaps, and there
		// are only ten slots.
		foreach (string path in ud.mParentBoneList)
		{
			
			Transform parent = GetParentBone(path);
			if (parent != null)
			{
				// Each clone is named after the geometry and reset to identity under its bone.
				ud.mWidnowList[currWindow] = (Transform)GameObject.Instantiate(part, Vector3.zero, Quaternion.identity);
				ud.mWidnowList[currWindow].gameObject.name = ud.mGeoName;
				ud.mWidnowList[currWindow].parent = parent;
				ud.mWidnowList[currWindow].localScale = new Vector3(1,1,1);
				ud.mWidnowList[currWindow].localPosition = Vector3.zero;
				ud.mWidnowList[currWindow].localRotation = Quaternion.identity;
				++currWindow;
			}
		}
		// Saving and restoring the flag keeps it off for callers that had already turned it off.
		bool rC = UserPartData.mCheckDiff;
		UserPartData.mCheckDiff = false;
		ud.ReapplySTG();
		UserPartData.mCheckDiff = rC;
		
	}
	
	/// <summary>
	/// Skipped when unchanged or empty. One texture is loaded and given to every part; mModified is
	/// set if any part accepted it.
	/// </summary>
	public void		SetTrim(string resName)
	{
		if (mGlobalTrim == resName) return;
		
		if (resName.Length == 0) return;
		
		mGlobalTrim  = resName;
		
		Texture tex = mHouseManager.LoadTexture(resName);
		int l = (int)HousePartType.NUMPARTS;
		for (int n = 0; n < l; ++n)
		{
			if(mUserParts[n].SetTrim(tex,resName))
				mModified = true;
		}
	}
	
	/// <summary>
	/// Same as SetTrim, for glass.
	/// </summary>
	public void		SetGlass(string resName)
	{
		if (mGlobalGlass == resName) return;

		if (resName.Length == 0) return;
		
		mGlobalGlass  = resName;
		
		Texture tex = mHouseManager.LoadTexture(resName);
		int l = (int)HousePartType.NUMPARTS;
		for (int n = 0; n < l; ++n)
		{
			if(mUserParts[n].SetGlass(tex,resName))
				mModified = true;
		}
	}
	
	/// <summary>
	/// The style goes only to the part selected in the UI; wallpaper, glass and trim from the same
	/// set go to the whole house.
	/// </summary>
	public void SetStyleSet(HouseStyleItemData hd)
	{
		UserPartData ud = mUserParts[(int)mUI.mSelectedType];
		if (ud.SetStyle(hd._Style._ResFullName))
			mModified = true;
		SetWallPaper(hd._Skin._ResFullName);
		SetGlass(hd._Glass._ResFullName);
		SetTrim(hd._Trim._ResFullName);
	}
	
	/// <summary>
	/// No house-wide name is kept and no unchanged check is made here; each part's own check
	/// decides.
	/// </summary>
	public void		SetStyle(string resName)
	{
		if (resName.Length == 0) return;
		
		Texture tex = mHouseManager.LoadTexture(resName);
		int l = (int)HousePartType.NUMPARTS;
		for (int n = 0; n < l; ++n)
		{
			if(mUserParts[n].SetStyle(tex,resName))
				mModified = true;
		}
	}
	
	/// <summary>
	/// Every part whose stored name differs sets the same global shader texture again.
	/// </summary>
	public void		SetWallPaper( string  resName)
	{
		if (resName.Length == 0) return;
		
		Texture tex = MyHouse.mHouseManager.LoadTexture(resName);
		
		int l = (int)HousePartType.NUMPARTS;
		for (int n = 0; n < l; ++n)
		{
			if(mUserParts[n].SetWallPaper(tex,resName))
				mModified = true;
		}
	}
	
	/// <summary>
	/// For "Wall/a/b" the first segment selects the Wall instance and the rest is rejoined as "a/b"
	/// for Transform.Find. Returns null for a single segment or when that part has no instance.
	/// </summary>
	public Transform GetParentBone(string s)
	{
		string[] rPath = s.Split('/');
			
		int l = rPath.Length;
		if (l > 1)
		{
			Transform p = mUserParts[(int)GetPartType(rPath[0])].mPart;
			if (p == null) return null;
			string rBone = rPath[1];
			for (int n = 2; n < l; ++n)
			{
				rBone += "/" + rPath[n];
			}
			return p.Find(rBone);
		}
		return null;
	}
	
	
	/// <summary>
	/// When the geometry changes, the item's style and the current house-wide trim and glass are
	/// applied with mCheckDiff off, so they reach the new geometry even when their names are
	/// unchanged. If SetPart returns false, none of them is applied.
	/// </summary>
	public void	SetPart(HousePartType pt, HouseStyleItemData hd)
	{
		mUI.mPartMenu.mFormPartName = hd._PrefabData._ResFullName;
		UserPartData ud = mUserParts[(int)pt];
		if (SetPart(pt, hd._PrefabData._Prefab, hd._PrefabData._ResFullName))
		{
			UserPartData.mCheckDiff = false;
			ud.SetStyle(hd._Style._ResFullName);
			ud.SetTrim(mGlobalTrim);
			ud.SetGlass(mGlobalGlass);
			mModified = true;
			UserPartData.mCheckDiff = true;
		}
	}
	
	public void	AttachToParent(UserPartData pd)
	{
		if (pd.mPart == null)
		{
			Debug.LogError("Part " + pd.mGeoName + " is invalid ");
		}
		// Parts attach to the house root first; with exactly one parent bone they move under that
		// bone of the parent part, when the part and its bone are there.
		pd.mPart.parent = gameObject.transform;
		

		if( pd.mParentBoneList != null && pd.mParentBoneList.Length == 1)
		{
			Transform bone = GetParentBone(pd.mParentBoneList[0]);
			if (bone != null)
				pd.mPart.parent = bone;
		}
		
		// The part is reset to identity so it sits exactly at the root or bone.
		pd.mPart.localScale = new Vector3(1,1,1);
		pd.mPart.localPosition = Vector3.zero;
		pd.mPart.localRotation = Quaternion.identity;
	}
		
	/// <summary>
	/// Destroys the old instance and builds the new one; for windows it stores the prefab for
	/// UpdateWindows to clone. It then reapplies the stored textures and updates child parts,
	/// rebuilds the windows for wall or window changes, and notifies the root clickable.
	/// </summary>
	public  bool SetPart(HousePartType pt, Transform prefab, string resName)
	{
		UserPartData ud = mUserParts[(int)pt];
		
		// E.g. a null prefab with resName equal to mGeoName returns false, while a new prefab with
		// no current instance always rebuilds, even under the same name.
		if(ud.mPart != null || prefab == null)
		{
			if (resName == ud.mGeoName)
				return false;
		}
		
		ud.DestroyInstance();
		
		if (prefab != null)
		{
			if (pt != HousePartType.Window )
			{
				ud.SetGeom(prefab, resName);
				AttachToParent(ud);
			}
			else
			{
				ud.mGeoName = resName;
				ud.mPart = prefab;
			}
		}
		else
		{
			ud.SetGeom(null, "");
		}	
		
		bool rC = UserPartData.mCheckDiff;
		UserPartData.mCheckDiff = false;
		
		ud.ReapplySTG();
		
		UserPartData.mCheckDiff = rC;
		
		// Parts whose parent type is pt follow it: they are reattached to the new instance's
		// bones, or destroyed when the part was removed. Windows are left to UpdateWindows.
		foreach(UserPartData ou in mUserParts)
		{
			if(ou.mParentType == pt && ou.mPart != null)
			{
				if (ud.mPart != null)
				{	
					if (ou.mType != HousePartType.Window )
					{
						AttachToParent(ou);
					}
				}
				else
				{
					ou.DestroyInstance();
				}
			}
		}
		
		if (pt == HousePartType.Window || pt == HousePartType.Wall)
		{
			UpdateWindows();
		}
		
		mClickeableObj.GeometryUpdated();
		
		return true;
	}
}
