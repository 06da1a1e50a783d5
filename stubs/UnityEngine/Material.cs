// Plain stand-in for the engine: a material holds its shader, colour, textures, offsets, scales and matrices.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A material: the values a renderer would draw with.</summary>
	public class Material : Object
	{
		private Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> mScales = new Dictionary<string, Vector2>();
		private Dictionary<string, Matrix4x4> mMatrices = new Dictionary<string, Matrix4x4>();
		private Dictionary<string, Color> mColors = new Dictionary<string, Color>();

		/// <summary>The shader.</summary>
		public Shader shader;

		/// <summary>A blank material.</summary>
		public Material() { }
		/// <summary>A material with the shader.</summary>
		public Material(Shader inShader) { shader = inShader; }
		/// <summary>A copy of the material.</summary>
		public Material(Material inSource)
		{
			name = inSource.name;
			shader = inSource.shader;
			mTextures = new Dictionary<string, Texture>(inSource.mTextures);
			mOffsets = new Dictionary<string, Vector2>(inSource.mOffsets);
			mScales = new Dictionary<string, Vector2>(inSource.mScales);
			mMatrices = new Dictionary<string, Matrix4x4>(inSource.mMatrices);
			mColors = new Dictionary<string, Color>(inSource.mColors);
		}

		/// <summary>The main colour.</summary>
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		/// <summary>The main texture.</summary>
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		/// <summary>The main texture's offset.</summary>
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		/// <summary>The main texture's scale.</summary>
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>Sets a named texture.</summary>
		public void SetTexture(string inName, Texture inTexture) { mTextures[inName] = inTexture; }
		/// <summary>A named texture, or the global one of that name.</summary>
		public Texture GetTexture(string inName) { return mTextures.TryGetValue(inName, out Texture t) ? t : Shader.GetGlobalTexture(inName); }
		/// <summary>Sets a named texture's offset.</summary>
		public void SetTextureOffset(string inName, Vector2 inOffset) { mOffsets[inName] = inOffset; }
		/// <summary>A named texture's offset.</summary>
		public Vector2 GetTextureOffset(string inName) { return mOffsets.TryGetValue(inName, out Vector2 v) ? v : new Vector2(0f, 0f); }
		/// <summary>Sets a named texture's scale.</summary>
		public void SetTextureScale(string inName, Vector2 inScale) { mScales[inName] = inScale; }
		/// <summary>A named texture's scale.</summary>
		public Vector2 GetTextureScale(string inName) { return mScales.TryGetValue(inName, out Vector2 v) ? v : new Vector2(1f, 1f); }
		/// <summary>Sets a named matrix.</summary>
		public void SetMatrix(string inName, Matrix4x4 inMatrix) { mMatrices[inName] = inMatrix; }
		/// <summary>A named matrix.</summary>
		public Matrix4x4 GetMatrix(string inName) { return mMatrices.TryGetValue(inName, out Matrix4x4 m) ? m : Matrix4x4.identity; }
		/// <summary>Sets a named colour.</summary>
		public void SetColor(string inName, Color inColor) { mColors[inName] = inColor; }
		/// <summary>A named colour.</summary>
		public Color GetColor(string inName) { return mColors.TryGetValue(inName, out Color c) ? c : Color.white; }
		/// <summary>Whether the material has a value of that name.</summary>
		public bool HasProperty(string inName) { return mTextures.ContainsKey(inName) || mColors.ContainsKey(inName) || mMatrices.ContainsKey(inName) || inName == "_MainTex" || inName == "_Color"; }
	}
}
