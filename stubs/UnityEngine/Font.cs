// Plain stand-in for the engine: a font; art is not shipped, so a font is a blank placeholder.
namespace UnityEngine
{
	/// <summary>A font (blank) and its material.</summary>
	public class Font : Object
	{
		/// <summary>The material its text is drawn with.</summary>
		public Material material;
	}
}
