// Plain stand-in for the engine: a screen-space texture; nothing is drawn.
namespace UnityEngine
{
	/// <summary>A screen-space texture and how it would be drawn; nothing is drawn.</summary>
	public class GUITexture : GUIElement
	{
		/// <summary>The texture.</summary>
		public Texture texture;
		/// <summary>The tint (0.5 grey is the texture's own colours).</summary>
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		/// <summary>Pixel offsets of the drawn rectangle.</summary>
		public Rect pixelInset;
	}
}
