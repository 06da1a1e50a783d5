using UnityEngine;

/// <summary>
/// A bundle loaded by RsResourceManager: it hands out the assets of its AssetBundle by name.
/// </summary>
public class RsBundle
{
	private AssetBundle mAssetBundle;

	public RsBundle(AssetBundle inAssetBundle)
	{
		mAssetBundle = inAssetBundle;
	}

	public AssetBundle pAssetBundle
	{
		get { return mAssetBundle; }
	}

	public Object Load(string inName)
	{
		return mAssetBundle.Load(inName);
	}
}
