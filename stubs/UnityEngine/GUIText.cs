// Plain stand-in for the engine: a screen-space text; nothing is drawn.
namespace UnityEngine
{
	/// <summary>A screen-space text and how it would be drawn; nothing is drawn.</summary>
	public class GUIText : GUIElement
	{
		/// <summary>The text.</summary>
		public string text = "";
		/// <summary>The font.</summary>
		public Font font;
		/// <summary>Which point of the text sits at the object's position.</summary>
		public TextAnchor anchor = TextAnchor.UpperLeft;
		/// <summary>How the lines line up.</summary>
		public TextAlignment alignment = TextAlignment.Left;
		[SerializeField] private Material mMaterial;

		/// <summary>The material it is drawn with: its own, else the font's.</summary>
		public Material material
		{
			get { return mMaterial != null ? mMaterial : font != null ? font.material : null; }
			set { mMaterial = value; }
		}
	}
}
