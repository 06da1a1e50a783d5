using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's levels and bundles. LoadLevel changes level through the loading screen: it fades
/// out and loads the transition level, whose WiiLoadTransition loads the level asked for; the new
/// level takes the screen down with DestroyLoadScreen. AppReset restarts the console keeping the
/// level to come back to, which ProcessReset loads after the restart. Load hands a bundle (a folder
/// of the game's data) to its handler.
/// </summary>
public static class RsResourceManager
{
	/// <summary>The WiiPersistentTypes key of the level that a reset comes back to.</summary>
	private const string RESET_LEVEL_KEY = "Rs_mResetLevel";

	private static string mLastLevel = "";
	private static WiiLoadingScreen mLoadScreen = null;
	private static Dictionary<string, RsBundle> mBundles = new Dictionary<string, RsBundle>();

	/// <summary>The level left by the last LoadLevel.</summary>
	public static string pLastLevel
	{
		get { return mLastLevel; }
	}

	public static string pCurrentLevel
	{
		get { return Application.loadedLevelName; }
	}

	// LEVELS //////////////////////////////////////////////////////////////////

	/// <summary>
	/// Leaves the current level for inLevel through the loading screen and the transition level
	/// (straight through the transition level when there is no loading screen to show).
	/// </summary>
	public static void LoadLevel(string inLevel)
	{
		mLastLevel = Application.loadedLevelName;
		WiiLoadTransition.mNextLevel = inLevel;

		WiiLoadingScreen loadScreen = WiiLoadingScreen.Create(inLevel, OnLoadScreenFadedOut, WiiLoadingScreen.Phase.FADE_OUT);
		if (loadScreen != null)
			mLoadScreen = loadScreen;
		else
			Application.LoadLevel(WiiLoadTransition.TRANSITION_LEVEL);
	}

	/// <summary>The screen is black: the transition level comes in and loads the next one.</summary>
	private static void OnLoadScreenFadedOut(string inLevel)
	{
		Application.LoadLevel(WiiLoadTransition.TRANSITION_LEVEL);
	}

	/// <summary>The new level is ready: the loading screen fades in and goes.</summary>
	public static void DestroyLoadScreen()
	{
		if (mLoadScreen != null)
			mLoadScreen.FadeOutAndDestroy();
	}

	/// <summary>
	/// Restarts the console, keeping inLevel to come back to. The frames, frame time and position
	/// are for a picture shown while the console restarts; the console here takes no picture.
	/// </summary>
	public static void AppReset(string inLevel, int inFrameTime, Vector2 inPosition, string[] inFrames)
	{
		WiiPersistentTypes.Set(RESET_LEVEL_KEY, inLevel);
		WiiOS.Restart(0);
	}

	/// <summary>After a restart: loads the level that AppReset kept, once.</summary>
	public static void ProcessReset()
	{
		string level = WiiPersistentTypes.Get(RESET_LEVEL_KEY, "");
		if (level != "")
		{
			ClearResetValues();
			LoadLevel(level);
		}
	}

	/// <summary>Forgets the level to come back to after a restart.</summary>
	public static void ClearResetValues()
	{
		WiiPersistentTypes.Set(RESET_LEVEL_KEY, "");
	}

	// BUNDLES /////////////////////////////////////////////////////////////////

	/// <summary>
	/// Loads the bundle at inURL (kept until Unload) and tells the handler: COMPLETE with the
	/// RsBundle, or ERROR when there is no such bundle.
	/// </summary>
	public static void Load(string inURL, RsResourceEventHandler inHandler)
	{
		RsBundle bundle;
		if (!mBundles.TryGetValue(inURL, out bundle))
		{
			AssetBundle assetBundle = AssetBundle.CreateFromFile(inURL);
			if (assetBundle != null)
			{
				bundle = new RsBundle(assetBundle);
				mBundles[inURL] = bundle;
			}
		}

		if (bundle != null)
			inHandler(inURL, RsResourceLoadEvent.COMPLETE, 1f, bundle);
		else
			inHandler(inURL, RsResourceLoadEvent.ERROR, 0f, null);
	}

	public static void Unload(string inURL)
	{
		RsBundle bundle;
		if (mBundles.TryGetValue(inURL, out bundle))
		{
			bundle.pAssetBundle.Unload(false);
			mBundles.Remove(inURL);
		}
	}

	/// <summary>The asset at inPath ("bundle URL/asset name") of a loaded bundle; null when none holds it.</summary>
	public static Object LoadAssetFromBundle(string inPath)
	{
		foreach (KeyValuePair<string, RsBundle> entry in mBundles)
		{
			if (inPath.StartsWith(entry.Key + "/"))
				return entry.Value.Load(inPath.Substring(entry.Key.Length + 1));
		}
		return null;
	}
}
