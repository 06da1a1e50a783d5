// Plain stand-in for the engine: loading by name from the Resources folder; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
	/// <summary>Loads data files and prefabs by name from the Resources folder.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> mLoaded = new Dictionary<string, Object>();

		internal static void Reset() { mLoaded.Clear(); }

		/// <summary>The file of that name: a prefab for a level-format XML file, else a TextAsset; null when there is none.</summary>
		public static Object Load(string inPath) { return Load(inPath, typeof(Object)); }

		/// <summary>The asset of that name and type; named art (textures, sounds, fonts, materials, shaders, clips) gives a blank placeholder.</summary>
		public static Object Load(string inPath, Type inType)
		{
			string key = inPath + "|" + inType.Name;
			if (mLoaded.TryGetValue(key, out Object cached) && cached) return cached;
			Object found = LoadFile(inPath, inType) ?? (IsArt(inType) ? Placeholder(inType, inPath) : null);
			if (found != null) mLoaded[key] = found;
			return found;
		}

		/// <summary>The asset of that name and type.</summary>
		public static T Load<T>(string inPath) where T : Object { return Load(inPath, typeof(T)) as T; }

		/// <summary>Frees nothing: the placeholders are small.</summary>
		public static void UnloadUnusedAssets() { }

		private static Object LoadFile(string inPath, Type inType)
		{
			string dir = Path.Combine(Driver.pResourcesPath, Path.GetDirectoryName(inPath) ?? "");
			string stem = Path.GetFileName(inPath);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir).Where(f => Path.GetFileName(f) == stem || Path.GetFileNameWithoutExtension(f) == stem).OrderBy(f => f.Length).ToArray();
			foreach (string file in files)
			{
				if (file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && inType.IsAssignableFrom(typeof(GameObject)) && !typeof(TextAsset).IsAssignableFrom(inType))
				{
					XElement root = XDocument.Load(file).Root;
					if (root.Name.LocalName == "Level")
					{
						XElement first = root.Elements().FirstOrDefault(e => e.Name.LocalName == "Prefab" || e.Name.LocalName == "Object");
						if (first != null) return LevelReader.BuildPrefab(first);
					}
				}
				if (inType.IsAssignableFrom(typeof(TextAsset)))
					return new TextAsset { name = stem, mBytes = File.ReadAllBytes(file) };
			}
			return null;
		}

		/// <summary>Whether the type is art that is not shipped.</summary>
		internal static bool IsArt(Type inType)
		{
			return typeof(Texture).IsAssignableFrom(inType) || typeof(AudioClip).IsAssignableFrom(inType) || typeof(Font).IsAssignableFrom(inType)
				|| typeof(Material).IsAssignableFrom(inType) || typeof(Shader).IsAssignableFrom(inType) || typeof(AnimationClip).IsAssignableFrom(inType);
		}

		/// <summary>A blank placeholder of the art type, named; "name:seconds" gives a clip its length.</summary>
		internal static Object Placeholder(Type inType, string inName)
		{
			if (inType == typeof(Shader)) return Shader.Find(inName);
			if (inType == typeof(Texture)) inType = typeof(Texture2D);
			string name = inName;
			float length = -1f;
			int colon = inName.LastIndexOf(':');
			if (colon > 0 && float.TryParse(inName.Substring(colon + 1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float l))
			{
				name = inName.Substring(0, colon);
				length = l;
			}
			string key = name + "|" + inType.Name + "|" + length;
			if (mLoaded.TryGetValue(key, out Object cached) && cached) return cached;
			Object art = (Object)Activator.CreateInstance(inType, true);
			art.name = name;
			if (length >= 0f && art is AudioClip clip) clip.mLength = length;
			if (length >= 0f && art is AnimationClip anim) anim.mLength = length;
			mLoaded[key] = art;
			return art;
		}
	}
}
