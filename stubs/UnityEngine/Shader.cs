// Plain stand-in for the engine: a shader, by name; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A shader, known by name.</summary>
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> mShaders = new Dictionary<string, Shader>();
		internal static readonly Dictionary<string, Texture> mGlobalTextures = new Dictionary<string, Texture>();

		/// <summary>The shader of that name (one object a name).</summary>
		public static Shader Find(string inName)
		{
			if (!mShaders.TryGetValue(inName, out Shader s)) mShaders[inName] = s = new Shader { name = inName };
			return s;
		}

		/// <summary>Sets a texture that every material sees under that name.</summary>
		public static void SetGlobalTexture(string inName, Texture inTexture) { mGlobalTextures[inName] = inTexture; }

		/// <summary>The global texture of that name.</summary>
		internal static Texture GetGlobalTexture(string inName) { return mGlobalTextures.TryGetValue(inName, out Texture t) ? t : null; }
	}
}
