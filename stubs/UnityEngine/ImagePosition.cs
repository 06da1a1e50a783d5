// Plain stand-in for the engine: where a control's image sits against its text.
namespace UnityEngine
{
	/// <summary>Where a control's image sits against its text.</summary>
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
}
