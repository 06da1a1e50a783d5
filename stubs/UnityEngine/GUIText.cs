// Plain stand-in for the engine: a screen-space text.
namespace UnityEngine
{
	/// <summary>A screen-space text.</summary>
	public class GUIText : GUIElement
	{
	}
}
