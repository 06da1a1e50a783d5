using UnityEngine;

/// <summary>
/// What a menu item of a CoBundleLoader stands for: its icon (_ItemTextureData) and its rollover
/// voice (_ItemRVOData), loaded from their bundle when the item comes into view. The item shows a
/// loading picture until then.
/// </summary>
public class CoBundleItemData : UiItemUserData
{
	public ItemTextureResData	_ItemTextureData	= new ItemTextureResData();
	public ItemRVOResData		_ItemRVOData		= new ItemRVOResData();
	
	/// <summary>
	/// The menu item showing this data.
	/// </summary>
	internal UiItem				mItem;
	/// <summary>
	/// The loader that started the load, told when it is done.
	/// </summary>
	internal CoBundleLoader		mLoader;
	internal bool				mLoadStarted;
	internal bool				mLoaded;
	
	public UiItem GetItem()
	{
		return mItem;
	}
	
	public void CopyData(CoBundleItemData s)
	{
		_ItemTextureData.CopyData(s._ItemTextureData);
		_ItemRVOData.CopyData(s._ItemRVOData);
	}
	
	/// <summary>
	/// Loads the bundle that holds the icon; OnBundleReady follows.
	/// </summary>
	public virtual void LoadResource()
	{
		string name = _ItemTextureData._ResFullName;
		RsResourceManager.Load(name.Substring(0, Mathf.Max(0, name.LastIndexOf('/'))), new RsResourceEventHandler(BundleLoaded));
	}
	
	private void BundleLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
	{
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			OnBundleReady(inURL, (RsBundle)inObject);
		}
		else if (inEvent == RsResourceLoadEvent.ERROR)
		{
			Debug.LogError("Menu item bundle " + inURL + " did not load");
		}
	}
	
	/// <summary>
	/// Takes the icon and the rollover voice out of the bundle, then OnAllDownloaded.
	/// </summary>
	public virtual void OnBundleReady(string inURL, RsBundle bd)
	{
		_ItemTextureData._Texture = (Texture)bd.pAssetBundle.Load(_ItemTextureData._ResName, typeof(Texture));
		if (_ItemRVOData._ResName.Length > 0)
		{
			_ItemRVOData._VO = (AudioClip)bd.pAssetBundle.Load(_ItemRVOData._ResName, typeof(AudioClip));
		}
		OnAllDownloaded();
	}
	
	/// <summary>
	/// Everything is in: the item shows the icon, plays the rollover voice and takes the pointer.
	/// </summary>
	public virtual void OnAllDownloaded()
	{
		mItem.SetTexture(_ItemTextureData._Texture);
		if (_ItemRVOData._VO != null)
		{
			mItem.SetToolTipSound(_ItemRVOData._VO, "VO_Pool", 0);
		}
		mItem.SetInteractive(true);
		mLoaded = true;
		if (mLoader != null)
		{
			mLoader.OnItemLoaded();
		}
	}
}
