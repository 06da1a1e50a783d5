/*
 * Stores the house assets set in the inspector as five named lists and returns an item's geometry,
 * icon or texture for a slash-separated name. Each Load method returns null at once for an empty
 * name. Otherwise it calls GetItem and logs an error when no item matches. Awake records this
 * GameObject in a static field. The name passed in must not be null, because its Length is read
 * first.
 */
using UnityEngine;

/// <summary>
/// Holds the house items and looks them up by name.
/// </summary>
public class HouseManager : MonoBehaviour
{
	[System.Serializable]
	public class HouseItem
	{
		public string 		_Name;
		public Texture		_Icon;
		public Object		_Object;
		public Texture		_Texture;
	}
	
	public HouseItem[]			_PrefabList;
	public HouseItem[]			_StyleList;
	public HouseItem[]			_SkinList;
	public HouseItem[]			_GlassList;
	public HouseItem[]			_TrimList;
	
	static GameObject			mInstance;
	
	int							mCurrentItem;

	//	======================================================

	void Awake()
	{
		mInstance = gameObject;
		
		int cnt = 0;
	}

	//	======================================================

	public Transform LoadGeom(string inName)
	{		
		// For a found item, _Object must hold a GameObject or the cast fails.
		if (inName.Length == 0)
			return null;
		
		HouseItem hItem = GetItem(inName);
		if (hItem != null)
			return ((GameObject)hItem._Object).transform;
		
		Debug.LogError("ERROR: OnBundleReady - Failed to find house GEOM item: " + inName);
		return null;
	}

	//	======================================================
	
	public Texture LoadIcon(string inName)
	{
		if (inName.Length == 0)
			return null;
			
		HouseItem hItem = GetItem(inName);
		if (hItem != null)
			return hItem._Icon;
		
		Debug.LogError("ERROR: OnBundleReady - Failed to find house ICOn item: " + inName);
		return null;
	}

	//	======================================================
	
	public Texture LoadTexture(string inName)
	{
		if (inName.Length == 0)
			return null;
			
		HouseItem hItem = GetItem(inName);
		if (hItem != null)
		{
			// A found item with no texture is logged and still returned, so the caller gets null
			// either way.
			if (hItem._Texture == null)
				Debug.LogError("house TEXTUE item not set: " + inName);
			return hItem._Texture;
		}

		Debug.LogError("ERROR: OnBundleReady - Failed to find house TEXTUE item: " + inName);
		return null;
	}

	//	======================================================
	
	public HouseItem GetItem(string inName)
	{
		// Only the third segment is compared. "a/b/Roof01" looks up "Roof01", while a name with
		// two or four segments returns null. The lists are searched as Style, Prefab, Skin, Glass,
		// Trim, so a name found in two lists resolves to the earlier one.
		string[] part = inName.Split('/');
		if (part.Length != 3)
			return null;
		
		foreach(HouseItem hItem in _StyleList)
		{
			if (hItem._Name == part[2])
				return hItem;
		}
		foreach(HouseItem hItem in _PrefabList)
		{
			if (hItem._Name == part[2])
				return hItem;
		}
		foreach(HouseItem hItem in _SkinList)
		{
			if (hItem._Name == part[2])
				return hItem;
		}
		foreach(HouseItem hItem in _GlassList)
		{
			if (hItem._Name == part[2])
				return hItem;
		}
		foreach(HouseItem hItem in _TrimList)
		{
			if (hItem._Name == part[2])
				return hItem;
		}
		return null;	
	}
}
