// Plain stand-in for the engine: a texture; art is not shipped, so a named texture is a blank placeholder.
namespace UnityEngine
{
	/// <summary>A texture (blank: no pixels are kept).</summary>
	public class Texture : Object
	{
		internal int mWidth = 64, mHeight = 64;

		/// <summary>Width in pixels.</summary>
		public virtual int width { get { return mWidth; } set { mWidth = value; } }
		/// <summary>Height in pixels.</summary>
		public virtual int height { get { return mHeight; } set { mHeight = value; } }
	}
}
