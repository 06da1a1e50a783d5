// Plain stand-in for the engine: what a GUI control shows.
namespace UnityEngine
{
	/// <summary>Text, image and tooltip of a control.</summary>
	public class GUIContent
	{
		/// <summary>The text.</summary>
		public string text = "";
		/// <summary>The image.</summary>
		public Texture image;
		/// <summary>The tooltip.</summary>
		public string tooltip = "";

		/// <summary>Empty content.</summary>
		public GUIContent() { }
		/// <summary>Text content.</summary>
		public GUIContent(string inText) { text = inText; }
		/// <summary>Text and image.</summary>
		public GUIContent(string inText, Texture inImage) { text = inText; image = inImage; }
		/// <summary>An image.</summary>
		public GUIContent(Texture inImage) { image = inImage; }
	}
}
