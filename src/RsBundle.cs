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

	/// <summary>
	/// The asset of that name. A name the bundle holds no file for is art, which is not shipped: a
	/// blank placeholder, a voice clip for a name the content gives as one ("Vo..."), else a texture.
	/// </summary>
	public Object Load(string inName)
	{
		Object asset = mAssetBundle.Load(inName);
		if (asset == null)
		{
			asset = mAssetBundle.Load(inName, inName.StartsWith("Vo") ? typeof(AudioClip) : typeof(Texture));
		}
		return asset;
	}
}
