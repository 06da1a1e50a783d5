// Plain stand-in for the engine: a screen-space texture.
namespace UnityEngine
{
	/// <summary>A screen-space texture.</summary>
	public class GUITexture : GUIElement
	{
	}
}
