using UnityEngine;

/// <summary>
/// A texture that a menu item shows, named by its full resource name ("RS_SHARED/Bundle/Asset"):
/// _ResName is the asset's name in its bundle, and _Texture the texture once loaded.
/// </summary>
public class ItemTextureResData
{
	public string	_ResFullName	= "";
	public string	_ResName		= "";
	public Texture	_Texture;
	
	/// <summary>
	/// Names the texture; null names none.
	/// </summary>
	public void Init(string inName)
	{
		_ResFullName = (inName == null) ? "" : inName;
		_ResName = _ResFullName.Substring(_ResFullName.LastIndexOf('/') + 1);
		_Texture = null;
	}
	
	public void CopyData(ItemTextureResData s)
	{
		_ResFullName = s._ResFullName;
		_ResName = s._ResName;
		_Texture = s._Texture;
	}
}
