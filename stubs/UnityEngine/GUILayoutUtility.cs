// Plain stand-in for the engine: a rect sized for content.
namespace UnityEngine
{
	/// <summary>Rects sized for content.</summary>
	public static class GUILayoutUtility
	{
		/// <summary>A rect at the origin, as wide as the width option (else the content) and as high as the content at that width.</summary>
		public static Rect GetRect(GUIContent inContent, GUIStyle inStyle, params GUILayoutOption[] inOptions)
		{
			Vector2 size = inStyle.CalcSize(inContent);
			float w = size.x;
			foreach (GUILayoutOption o in inOptions) if (o.mWidth > 0f) w = o.mWidth;
			return new Rect(0f, 0f, w, inStyle.CalcHeight(inContent, w));
		}
	}
}
