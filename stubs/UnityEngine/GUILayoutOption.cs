// Plain stand-in for the engine: a layout option.
namespace UnityEngine
{
	/// <summary>A layout option such as a fixed width.</summary>
	public sealed class GUILayoutOption
	{
		internal readonly float mWidth;
		internal GUILayoutOption(float inWidth) { mWidth = inWidth; }
	}
}
