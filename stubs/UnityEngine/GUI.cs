// Plain stand-in for the engine: the immediate-mode GUI. Nothing is drawn; each call is recorded for the
// frame (screen rect after the matrix and groups, depth, text or texture), and buttons see the frame's click.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The immediate-mode GUI, recorded rather than drawn.</summary>
	public static class GUI
	{
		/// <summary>A window's contents.</summary>
		public delegate void WindowFunction(int inID);

		private static readonly Stack<Vector2> mGroups = new Stack<Vector2>();
		private static Vector2 mOffset;
		private static GUISkin mSkin;
		private static GUISkin mDefaultSkin;

		/// <summary>Draw order of the script drawing now (lower is in front).</summary>
		public static int depth;
		/// <summary>Tint of everything drawn.</summary>
		public static Color color = Color.white;
		/// <summary>Tint of backgrounds.</summary>
		public static Color backgroundColor = Color.white;
		/// <summary>Tint of text.</summary>
		public static Color contentColor = Color.white;
		/// <summary>Whether controls take input.</summary>
		public static bool enabled = true;
		/// <summary>Transform of everything drawn.</summary>
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>The skin controls are drawn with.</summary>
		public static GUISkin skin { get { return mSkin ?? (mSkin = mDefaultSkin ?? (mDefaultSkin = new GUISkin { name = "DefaultSkin" })); } set { mSkin = value; } }

		internal static void Reset() { mSkin = mDefaultSkin = null; BeginFrame(); }

		/// <summary>Each script's OnGUI starts at the identity matrix, with the default skin and no group.</summary>
		internal static void BeginScript()
		{
			mGroups.Clear();
			mOffset = new Vector2(0f, 0f);
			matrix = Matrix4x4.identity;
			mSkin = null;
		}

		internal static void BeginFrame()
		{
			mGroups.Clear();
			mOffset = new Vector2(0f, 0f);
			depth = 0;
			matrix = Matrix4x4.identity;
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
		}

		private static Rect ToScreen(Rect inRect)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(inRect.x + mOffset.x, inRect.y + mOffset.y, 0f));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(inRect.x + mOffset.x + inRect.width, inRect.y + mOffset.y + inRect.height, 0f));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		private static Rect Record(string inKind, Rect inRect, string inText, Texture inTexture)
		{
			Rect r = ToScreen(inRect);
			Driver.mDrawing.Add(new Driver.Drawn { mKind = inKind, mRect = r, mDepth = depth, mText = inText, mTexture = inTexture != null ? inTexture.name : null });
			return r;
		}

		/// <summary>Whether the pointer's button went down inside the screen rect this frame.</summary>
		private static bool Clicked(Rect inScreenRect)
		{
			if (!enabled || !Input.GetMouseButtonDown(0)) return false;
			Vector3 m = Input.mousePosition;
			return inScreenRect.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		/// <summary>Shows text.</summary>
		public static void Label(Rect inRect, string inText) { Record("Label", inRect, inText, null); }
		/// <summary>Shows text in a style.</summary>
		public static void Label(Rect inRect, string inText, GUIStyle inStyle) { Record("Label", inRect, inText, inStyle?.normal.background); }
		/// <summary>Shows a texture.</summary>
		public static void Label(Rect inRect, Texture inTexture) { Record("Label", inRect, null, inTexture); }
		/// <summary>Shows a texture in a style.</summary>
		public static void Label(Rect inRect, Texture inTexture, GUIStyle inStyle) { Record("Label", inRect, null, inTexture); }
		/// <summary>Shows text and image.</summary>
		public static void Label(Rect inRect, GUIContent inContent) { Record("Label", inRect, inContent?.text, inContent?.image); }
		/// <summary>Shows text and image in a style.</summary>
		public static void Label(Rect inRect, GUIContent inContent, GUIStyle inStyle) { Record("Label", inRect, inContent?.text, inContent?.image); }

		/// <summary>Draws a texture.</summary>
		public static void DrawTexture(Rect inRect, Texture inTexture) { Record("DrawTexture", inRect, null, inTexture); }
		/// <summary>Draws a texture scaled.</summary>
		public static void DrawTexture(Rect inRect, Texture inTexture, ScaleMode inMode, bool inAlpha) { Record("DrawTexture", inRect, null, inTexture); }

		/// <summary>A box with text.</summary>
		public static void Box(Rect inRect, string inText) { Record("Box", inRect, inText, null); }
		/// <summary>A box with text in a style.</summary>
		public static void Box(Rect inRect, string inText, GUIStyle inStyle) { Record("Box", inRect, inText, inStyle?.normal.background); }
		/// <summary>A box with a texture in a style.</summary>
		public static void Box(Rect inRect, Texture inTexture, GUIStyle inStyle) { Record("Box", inRect, null, inTexture); }
		/// <summary>A box with text and image in a style.</summary>
		public static void Box(Rect inRect, GUIContent inContent, GUIStyle inStyle) { Record("Box", inRect, inContent?.text, inContent?.image ?? inStyle?.normal.background); }

		/// <summary>A button: true when clicked this frame.</summary>
		public static bool Button(Rect inRect, string inText) { return Clicked(Record("Button", inRect, inText, null)); }
		/// <summary>A button in a style: true when clicked this frame.</summary>
		public static bool Button(Rect inRect, string inText, GUIStyle inStyle) { return Clicked(Record("Button", inRect, inText, inStyle?.normal.background)); }
		/// <summary>A texture button: true when clicked this frame.</summary>
		public static bool Button(Rect inRect, Texture inTexture) { return Clicked(Record("Button", inRect, null, inTexture)); }
		/// <summary>A texture button in a style: true when clicked this frame.</summary>
		public static bool Button(Rect inRect, Texture inTexture, GUIStyle inStyle) { return Clicked(Record("Button", inRect, null, inTexture)); }
		/// <summary>A button with text and image: true when clicked this frame.</summary>
		public static bool Button(Rect inRect, GUIContent inContent) { return Clicked(Record("Button", inRect, inContent?.text, inContent?.image)); }
		/// <summary>A button with text and image in a style: true when clicked this frame.</summary>
		public static bool Button(Rect inRect, GUIContent inContent, GUIStyle inStyle) { return Clicked(Record("Button", inRect, inContent?.text, inContent?.image)); }

		/// <summary>A text area; typed characters are added to the text.</summary>
		public static string TextArea(Rect inRect, string inText) { Record("TextArea", inRect, inText, null); return inText; }
		/// <summary>A text field.</summary>
		public static string TextField(Rect inRect, string inText) { Record("TextField", inRect, inText, null); return inText; }

		/// <summary>A horizontal slider; a click on it sets the value where it fell.</summary>
		public static float HorizontalSlider(Rect inRect, float inValue, float inLeft, float inRight, GUIStyle inSlider, GUIStyle inThumb)
		{
			Rect r = Record("Slider", inRect, inValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), null);
			if (enabled && Input.GetMouseButton(0) && r.width > 0f)
			{
				Vector3 m = Input.mousePosition;
				Vector2 p = new Vector2(m.x, Screen.height - m.y);
				if (r.Contains(p)) return Mathf.Lerp(inLeft, inRight, (p.x - r.x) / r.width);
			}
			return inValue;
		}

		/// <summary>A horizontal slider in the skin's style.</summary>
		public static float HorizontalSlider(Rect inRect, float inValue, float inLeft, float inRight) { return HorizontalSlider(inRect, inValue, inLeft, inRight, null, null); }

		/// <summary>Starts a group: controls inside are placed relative to it.</summary>
		public static void BeginGroup(Rect inRect)
		{
			mGroups.Push(mOffset);
			mOffset = new Vector2(mOffset.x + inRect.x, mOffset.y + inRect.y);
		}

		/// <summary>Ends a group.</summary>
		public static void EndGroup() { if (mGroups.Count > 0) mOffset = mGroups.Pop(); }

		/// <summary>Starts a scroll view: the contents are moved by the scroll position.</summary>
		public static Vector2 BeginScrollView(Rect inRect, Vector2 inScroll, Rect inView)
		{
			mGroups.Push(mOffset);
			mOffset = new Vector2(mOffset.x + inRect.x - inScroll.x, mOffset.y + inRect.y - inScroll.y);
			return inScroll;
		}

		/// <summary>Ends a scroll view.</summary>
		public static void EndScrollView() { EndGroup(); }

		/// <summary>A window: records its frame and calls its contents inside it.</summary>
		public static Rect Window(int inID, Rect inRect, WindowFunction inFunction, string inTitle)
		{
			Record("Window", inRect, inTitle, null);
			BeginGroup(inRect);
			inFunction?.Invoke(inID);
			EndGroup();
			return inRect;
		}
	}
}
