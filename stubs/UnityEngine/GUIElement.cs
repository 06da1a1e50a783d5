// Plain stand-in for the engine: a screen-space GUI element.
namespace UnityEngine
{
	/// <summary>A screen-space GUI element.</summary>
	public class GUIElement : Behaviour
	{
	}
}
