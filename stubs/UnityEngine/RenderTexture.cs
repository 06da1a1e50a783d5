// Plain stand-in for the engine: a texture a camera draws into; no pixels are kept.
namespace UnityEngine
{
	/// <summary>A texture a camera draws into; no pixels are kept.</summary>
	public class RenderTexture : Texture
	{
		private bool mCreated;

		/// <summary>The depth buffer's bits.</summary>
		public int depth;

		/// <summary>The texture that drawing and ReadPixels use, or null for the screen.</summary>
		public static RenderTexture active;

		/// <summary>A blank render texture (a level's named placeholder).</summary>
		internal RenderTexture() : this(256, 256, 24) { }

		/// <summary>A render texture of that size and depth-buffer bits, not yet created.</summary>
		public RenderTexture(int inWidth, int inHeight, int inDepth)
		{
			mWidth = inWidth;
			mHeight = inHeight;
			depth = inDepth;
		}

		/// <summary>Makes the texture ready; true.</summary>
		public bool Create() { mCreated = true; return true; }

		/// <summary>Frees the texture's memory.</summary>
		public void Release() { mCreated = false; }

		/// <summary>Whether it is created.</summary>
		public bool IsCreated() { return mCreated; }
	}
}
