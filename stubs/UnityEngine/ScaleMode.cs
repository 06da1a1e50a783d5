// Plain stand-in for the engine: how a texture fills its rect.
namespace UnityEngine
{
	/// <summary>How a texture fills its rect.</summary>
	public enum ScaleMode
	{
		/// <summary>Stretched to the rect.</summary>
		StretchToFill,
		/// <summary>Scaled and cropped.</summary>
		ScaleAndCrop,
		/// <summary>Scaled to fit.</summary>
		ScaleToFit
	}
}
