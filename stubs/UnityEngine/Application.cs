// Plain stand-in for the engine: the running application, its levels and the console's memory calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>The running game: level loads and platform facts.</summary>
	public static class Application
	{
		private static string mLoadedLevelName = "";

		/// <summary>The console's memory calls made so far, as logged.</summary>
		internal static readonly List<string> mMemoryCalls = new List<string>();

		internal static void Reset() { mLoadedLevelName = ""; mMemoryCalls.Clear(); }
		internal static void SetLoadedLevel(string inName) { mLoadedLevelName = inName; }

		/// <summary>The name of the last level loaded.</summary>
		public static string loadedLevelName { get { return mLoadedLevelName; } }

		/// <summary>The index of the last level loaded: the first level is 0, the others follow by name.</summary>
		public static int loadedLevel { get { return LevelIndex(mLoadedLevelName); } }

		private static int LevelIndex(string inName)
		{
			List<string> names = Directory.Exists(Driver.pLevelsPath)
				? Directory.GetFiles(Driver.pLevelsPath, "*.xml").Select(Path.GetFileNameWithoutExtension).Where(n => n != Driver.pFirstLevel).OrderBy(n => n, System.StringComparer.Ordinal).ToList()
				: new List<string>();
			names.Insert(0, Driver.pFirstLevel);
			return names.IndexOf(inName);
		}

		/// <summary>Loads the level at the end of the frame, destroying the objects that are not kept.</summary>
		public static void LoadLevel(string inName) { Driver.RequestLevel(inName, false); }

		/// <summary>Adds the level's objects to the scene at the end of the frame.</summary>
		public static void LoadLevelAdditive(string inName) { Driver.RequestLevel(inName, true); }

		/// <summary>Not the editor: this is the console build.</summary>
		public static bool isEditor { get { return false; } }

		/// <summary>The platform the game runs on.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WiiPlayer; } }

		/// <summary>The game's data folder.</summary>
		public static string dataPath { get { return Path.GetFullPath(Driver.pResourcesPath); } }

		/// <summary>Ends the run.</summary>
		public static void Quit() { Driver.pEnded = true; }

		private static void Record(string inCall)
		{
			mMemoryCalls.Add(inCall);
			Debug.Log("Application." + inCall);
		}

		/// <summary>Console memory call: names the bundles kept in their own buffer (recorded and logged).</summary>
		public static void DefineBundleBuffer(string[] inBundles) { Record("DefineBundleBuffer(" + string.Join(",", inBundles ?? new string[0]) + ")"); }
		/// <summary>Console memory call: the loading screen mode (recorded and logged).</summary>
		public static void EnableLoadingScreen(int inMode) { Record("EnableLoadingScreen(" + inMode + ")"); }
		/// <summary>Console memory call: frees a level's bundles (recorded and logged).</summary>
		public static void UnloadBundles(string inLevel) { Record("UnloadBundles(" + inLevel + ")"); }
		/// <summary>Console memory call: frees a level's assets (recorded and logged).</summary>
		public static void UnloadLevelAssets(string inLevel, bool inAll) { Record("UnloadLevelAssets(" + inLevel + "," + inAll + ")"); }
	}
}
