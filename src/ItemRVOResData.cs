using UnityEngine;

/// <summary>
/// The rollover voice-over of a menu item, named by its full resource name
/// ("RS_SHARED/Bundle/Asset"): _ResName is the clip's name in its bundle, and _VO the clip once
/// loaded.
/// </summary>
public class ItemRVOResData
{
	public string		_ResFullName	= "";
	public string		_ResName		= "";
	public AudioClip	_VO;
	
	/// <summary>
	/// Names the clip; null names none.
	/// </summary>
	public void Init(string inName)
	{
		_ResFullName = (inName == null) ? "" : inName;
		_ResName = _ResFullName.Substring(_ResFullName.LastIndexOf('/') + 1);
		_VO = null;
	}
	
	public void CopyData(ItemRVOResData s)
	{
		_ResFullName = s._ResFullName;
		_ResName = s._ResName;
		_VO = s._VO;
	}
}
