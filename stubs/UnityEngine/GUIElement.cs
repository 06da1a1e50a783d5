// Plain stand-in for the engine: a screen-space GUI element; nothing is drawn.
namespace UnityEngine
{
	/// <summary>A screen-space GUI element; nothing is drawn.</summary>
	public class GUIElement : Behaviour
	{
	}
}
