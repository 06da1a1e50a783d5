// Plain stand-in for the engine: how lines of text line up.
namespace UnityEngine
{
	/// <summary>How lines of text line up.</summary>
	public enum TextAlignment
	{
		/// <summary>On the left.</summary>
		Left = 0,
		/// <summary>Centred.</summary>
		Center = 1,
		/// <summary>On the right.</summary>
		Right = 2
	}
}
