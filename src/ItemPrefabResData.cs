using UnityEngine;

/// <summary>
/// A prefab that a menu item places, named by its full resource name ("RS_SHARED/Bundle/Asset"):
/// _ResName is the asset's name in its bundle, and _Prefab the prefab once loaded.
/// </summary>
public class ItemPrefabResData
{
	public string		_ResFullName	= "";
	public string		_ResName		= "";
	public Transform	_Prefab;
	
	/// <summary>
	/// Names the prefab; null names none.
	/// </summary>
	public void Init(string inName)
	{
		_ResFullName = (inName == null) ? "" : inName;
		_ResName = _ResFullName.Substring(_ResFullName.LastIndexOf('/') + 1);
		_Prefab = null;
	}
	
	public void CopyData(ItemPrefabResData s)
	{
		_ResFullName = s._ResFullName;
		_ResName = s._ResName;
		_Prefab = s._Prefab;
	}
}
