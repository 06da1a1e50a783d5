// Plain stand-in for the engine: a GUI style; sizes are measured with a fixed-width font.
using System;

namespace UnityEngine
{
	/// <summary>How a control looks and is sized.</summary>
	[Serializable]
	public class GUIStyle
	{
		/// <summary>Width of one character of the fixed-width measure.</summary>
		public const float kCharWidth = 8f;
		/// <summary>Height of one line of the fixed-width measure.</summary>
		public const float kLineHeight = 16f;

		/// <summary>The style's name.</summary>
		public string name = "";
		/// <summary>The normal state.</summary>
		public GUIStyleState normal = new GUIStyleState();
		/// <summary>The hovered state.</summary>
		public GUIStyleState hover = new GUIStyleState();
		/// <summary>The pressed state.</summary>
		public GUIStyleState active = new GUIStyleState();
		/// <summary>The font.</summary>
		public Font font;
		/// <summary>Where the text sits.</summary>
		public TextAnchor alignment = TextAnchor.UpperLeft;
		/// <summary>Where the image sits against the text.</summary>
		public ImagePosition imagePosition = ImagePosition.ImageLeft;
		/// <summary>A fixed width, or 0.</summary>
		public float fixedWidth;
		/// <summary>A fixed height, or 0.</summary>
		public float fixedHeight;
		/// <summary>Whether long text wraps.</summary>
		public bool wordWrap;

		/// <summary>A blank style.</summary>
		public GUIStyle() { }
		/// <summary>A copy of the style.</summary>
		public GUIStyle(GUIStyle inOther)
		{
			name = inOther.name; normal = inOther.normal; hover = inOther.hover; active = inOther.active; font = inOther.font;
			alignment = inOther.alignment; imagePosition = inOther.imagePosition; fixedWidth = inOther.fixedWidth; fixedHeight = inOther.fixedHeight; wordWrap = inOther.wordWrap;
		}

		/// <summary>The size the content takes: fixed sizes, else the text's characters and lines, and the image's size.</summary>
		public Vector2 CalcSize(GUIContent inContent)
		{
			string[] lines = (inContent?.text ?? "").Split('\n');
			float w = 0f;
			foreach (string l in lines) w = Mathf.Max(w, l.Length * kCharWidth);
			float h = (inContent?.text ?? "").Length > 0 ? lines.Length * kLineHeight : 0f;
			if (inContent?.image != null)
			{
				if (imagePosition == ImagePosition.ImageAbove) { w = Mathf.Max(w, inContent.image.width); h += inContent.image.height; }
				else { w += inContent.image.width; h = Mathf.Max(h, inContent.image.height); }
			}
			return new Vector2(fixedWidth > 0f ? fixedWidth : w, fixedHeight > 0f ? fixedHeight : h);
		}

		/// <summary>Height of the content at that width, the text wrapping.</summary>
		public float CalcHeight(GUIContent inContent, float inWidth)
		{
			if (fixedHeight > 0f) return fixedHeight;
			int perLine = Mathf.Max(1, (int)(inWidth / kCharWidth));
			int count = 0;
			foreach (string l in (inContent?.text ?? "").Split('\n')) count += Mathf.Max(1, (l.Length + perLine - 1) / perLine);
			return count * kLineHeight;
		}
	}
}
