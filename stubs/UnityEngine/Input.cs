// Plain stand-in for the engine: keys, mouse and axes, set by the driver for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keyboard and mouse input; the console's remote pointer is the mouse.</summary>
	public static class Input
	{
		private static readonly HashSet<string> mHeld = new HashSet<string>();
		private static HashSet<string> mLastHeld = new HashSet<string>();
		private static HashSet<string> mFrameHeld = new HashSet<string>();
		private static bool mReset;
		internal static Vector3 mMousePosition;
		private static Vector3 mLastMousePosition;
		private static Vector3 mMouseDelta;
		internal static string mPendingString = "";
		private static string mInputString = "";

		internal static void Reset()
		{
			mHeld.Clear(); mLastHeld = new HashSet<string>(); mFrameHeld = new HashSet<string>();
			mMousePosition = mLastMousePosition = mMouseDelta = Vector3.zero;
			mPendingString = mInputString = "";
			mReset = false;
		}

		internal static void SetKey(string inKey, bool inDown)
		{
			if (inDown) mHeld.Add(inKey.ToLowerInvariant()); else mHeld.Remove(inKey.ToLowerInvariant());
		}

		internal static void SetMouseButton(int inButton, bool inDown) { SetKey("mouse " + inButton, inDown); }

		/// <summary>Takes the driver's input for the frame that starts.</summary>
		internal static void BeginFrame()
		{
			mLastHeld = mReset ? new HashSet<string>(mHeld) : mFrameHeld;
			mReset = false;
			mFrameHeld = new HashSet<string>(mHeld);
			WiiInput.BeginFrame(mFrameHeld);
			mMouseDelta = mMousePosition - mLastMousePosition;
			mLastMousePosition = mMousePosition;
			mInputString = mPendingString;
			mPendingString = "";
		}

		/// <summary>Whether a held remote button acts as that mouse button this frame.</summary>
		private static bool Held(HashSet<string> inSet, string inKey) { return inSet.Contains(inKey) || WiiInput.MapsMouse(inSet, inKey); }

		/// <summary>The key's name as the string forms use it.</summary>
		internal static string KeyName(KeyCode inKey)
		{
			switch (inKey)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.Equals: return "=";
				case KeyCode.Minus: return "-";
				case KeyCode.KeypadPlus: return "[+]";
				case KeyCode.KeypadMinus: return "[-]";
				case KeyCode.LeftAlt: return "left alt";
				case KeyCode.BackQuote: return "`";
			}
			string n = inKey.ToString();
			return n.StartsWith("Alpha") ? n.Substring(5) : n.ToLowerInvariant();
		}

		/// <summary>Whether the key is held.</summary>
		public static bool GetKey(string inKey) { return mFrameHeld.Contains(inKey.ToLowerInvariant()); }
		/// <summary>Whether the key went down this frame.</summary>
		public static bool GetKeyDown(string inKey) { string k = inKey.ToLowerInvariant(); return mFrameHeld.Contains(k) && !mLastHeld.Contains(k); }
		/// <summary>Whether the key came up this frame.</summary>
		public static bool GetKeyUp(string inKey) { string k = inKey.ToLowerInvariant(); return !mFrameHeld.Contains(k) && mLastHeld.Contains(k); }
		/// <summary>Whether the key is held.</summary>
		public static bool GetKey(KeyCode inKey) { return GetKey(KeyName(inKey)); }
		/// <summary>Whether the key went down this frame.</summary>
		public static bool GetKeyDown(KeyCode inKey) { return GetKeyDown(KeyName(inKey)); }
		/// <summary>Whether the key came up this frame.</summary>
		public static bool GetKeyUp(KeyCode inKey) { return GetKeyUp(KeyName(inKey)); }

		/// <summary>Whether the mouse button is held.</summary>
		public static bool GetMouseButton(int inButton) { return Held(mFrameHeld, "mouse " + inButton); }
		/// <summary>Whether the mouse button went down this frame.</summary>
		public static bool GetMouseButtonDown(int inButton) { return Held(mFrameHeld, "mouse " + inButton) && !Held(mLastHeld, "mouse " + inButton); }
		/// <summary>Whether the mouse button came up this frame.</summary>
		public static bool GetMouseButtonUp(int inButton) { return !Held(mFrameHeld, "mouse " + inButton) && Held(mLastHeld, "mouse " + inButton); }

		/// <summary>The pointer in pixels, from the bottom left.</summary>
		public static Vector3 mousePosition { get { return mMousePosition; } }

		/// <summary>Whether any key is held.</summary>
		public static bool anyKey { get { return mFrameHeld.Count > 0; } }
		/// <summary>Whether any key went down this frame.</summary>
		public static bool anyKeyDown { get { foreach (string k in mFrameHeld) if (!mLastHeld.Contains(k)) return true; return false; } }
		/// <summary>The characters typed this frame ("\n" for Enter).</summary>
		public static string inputString { get { return mInputString; } }

		/// <summary>The axis: Horizontal/Vertical from the arrow keys, Mouse X/Y from the pointer's move.</summary>
		public static float GetAxis(string inAxis)
		{
			switch (inAxis)
			{
				case "Horizontal": return (GetKey("right") ? 1f : 0f) - (GetKey("left") ? 1f : 0f);
				case "Vertical": return (GetKey("up") ? 1f : 0f) - (GetKey("down") ? 1f : 0f);
				case "Mouse X": return mMouseDelta.x * 0.1f;
				case "Mouse Y": return mMouseDelta.y * 0.1f;
			}
			Debug.LogError("Input Axis " + inAxis + " is not setup.");
			return 0f;
		}

		/// <summary>The axis with no smoothing.</summary>
		public static float GetAxisRaw(string inAxis) { return GetAxis(inAxis); }

		/// <summary>Forgets this frame's presses: nothing reads as gone down or up until the next change.</summary>
		public static void ResetInputAxes()
		{
			mLastHeld = new HashSet<string>(mFrameHeld);
			mReset = true;
		}
	}
}
