// Plain stand-in for the engine: where text sits in its rect.
namespace UnityEngine
{
	/// <summary>Where text sits in its rect.</summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
