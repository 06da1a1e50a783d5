// Plain stand-in for the engine: a bundle of named assets, read from a folder under Resources.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>A bundle of named assets: a folder under the Resources folder, each asset loaded by name as Resources.Load does (art is a blank placeholder).</summary>
	public class AssetBundle : Object
	{
		private readonly string mFolder;
		private bool mUnloaded;

		/// <summary>The bundle of the folder (a path under the Resources folder).</summary>
		internal AssetBundle(string inFolder)
		{
			mFolder = inFolder.Replace('\\', '/').TrimEnd('/');
			name = Path.GetFileName(mFolder);
		}

		/// <summary>The bundle at the path under the Resources folder: the folder of that name, else the one named without the extension ("Assets/Lessons.unity3d" → Resources/Assets/Lessons/).</summary>
		public static AssetBundle CreateFromFile(string inPath)
		{
			string folder = inPath.Replace('\\', '/').TrimEnd('/');
			if (!Directory.Exists(Path.Combine(Driver.pResourcesPath, folder)) && Path.HasExtension(folder))
				folder = folder.Substring(0, folder.Length - Path.GetExtension(folder).Length);
			return new AssetBundle(folder);
		}

		/// <summary>The asset of that name: a data file or prefab in the folder; null when there is none.</summary>
		public Object Load(string inName) { return Load(inName, typeof(Object)); }

		/// <summary>The asset of that name and type; named art gives a blank placeholder.</summary>
		public Object Load(string inName, Type inType)
		{
			if (mUnloaded) { Debug.LogError("AssetBundle " + name + " was unloaded: can't load " + inName); return null; }
			return Resources.Load(mFolder.Length > 0 ? mFolder + "/" + inName : inName, inType);
		}

		/// <summary>Frees the bundle; no more loads from it.</summary>
		public void Unload(bool inUnloadAllLoadedObjects) { mUnloaded = true; }
	}
}
