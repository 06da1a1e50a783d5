// Plain stand-in for the console: the remote controllers' input, set by the driver.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The console's remotes. Remote 0 is connected and reads the driver's "wii:NAME" keys and
	/// acceleration; slots 1 to 3 have no remote and report NoData.</summary>
	public static class WiiInput
	{
		/// <summary>The remote slots the console has.</summary>
		private const int kSlots = 4;

		/// <summary>The driver's names of the remote's buttons ("wii:" + name, lower case, in the held set).</summary>
		private static readonly KeyValuePair<string, WiiButton>[] kNames =
		{
			new KeyValuePair<string, WiiButton>("A", WiiButton.A),
			new KeyValuePair<string, WiiButton>("B", WiiButton.B),
			new KeyValuePair<string, WiiButton>("PLUS", WiiButton.PLUS),
			new KeyValuePair<string, WiiButton>("MINUS", WiiButton.MINUS),
			new KeyValuePair<string, WiiButton>("HOME", WiiButton.HOME),
			new KeyValuePair<string, WiiButton>("ONE", WiiButton.ONE),
			new KeyValuePair<string, WiiButton>("TWO", WiiButton.TWO),
			new KeyValuePair<string, WiiButton>("UP", WiiButton.UP),
			new KeyValuePair<string, WiiButton>("DOWN", WiiButton.DOWN),
			new KeyValuePair<string, WiiButton>("LEFT", WiiButton.LEFT),
			new KeyValuePair<string, WiiButton>("RIGHT", WiiButton.RIGHT),
		};

		/// <summary>The acceleration the driver set, in g; read at the start of each frame.</summary>
		internal static Vector3 mAcceleration;
		/// <summary>The error status that remote 0 reports, as the host sets it.</summary>
		internal static WiiErrorStatus mError;

		private static uint mHeld, mLastHeld;
		private static Vector3 mFrameAcceleration;
		private static float mLastMagnitude, mSpeed;
		private static readonly bool[] mConnected = new bool[kSlots];
		private static readonly Dictionary<int, WiiButton> mMouseMapping = new Dictionary<int, WiiButton>();

		static WiiInput() { Reset(); }

		/// <summary>A new run: remote 0 connected, nothing held, no tilt, A acting as mouse button 0.</summary>
		internal static void Reset()
		{
			mAcceleration = mFrameAcceleration = Vector3.zero;
			mLastMagnitude = mSpeed = 0f;
			mHeld = mLastHeld = 0;
			mError = WiiErrorStatus.None;
			Restart();
		}

		/// <summary>A console restart: the program's settings go back to the console's own (remote 0 connected,
		/// A acting as mouse button 0, the pointer's usual button, until the game maps another).</summary>
		internal static void Restart()
		{
			for (int i = 0; i < kSlots; i++) mConnected[i] = i == 0;
			mMouseMapping.Clear();
			mMouseMapping[0] = WiiButton.A;
		}

		/// <summary>Takes the frame's held keys and buttons: what is held, and so what went down or up since
		/// the last frame; and the acceleration the driver set.</summary>
		internal static void BeginFrame(HashSet<string> inHeld)
		{
			uint held = 0;
			foreach (KeyValuePair<string, WiiButton> name in kNames)
				if (inHeld.Contains("wii:" + name.Key.ToLowerInvariant())) held |= (uint)name.Value;
			mLastHeld = mHeld;
			mHeld = held;
			if (!mConnected[0] && (mHeld & ~mLastHeld) != 0)
			{
				mConnected[0] = true;
				Debug.Log("Remote 0 connected (a button was pressed).");
			}
			mFrameAcceleration = mAcceleration;
			float magnitude = mFrameAcceleration.magnitude;
			mSpeed = (magnitude - mLastMagnitude) / Time.kFrameSeconds;
			mLastMagnitude = magnitude;
		}

		/// <summary>Whether the remote button mapped to that mouse button ("mouse 0" …) is held in the set.</summary>
		internal static bool MapsMouse(HashSet<string> inHeld, string inMouseKey)
		{
			if (!inMouseKey.StartsWith("mouse ") || !int.TryParse(inMouseKey.Substring(6), out int mouse)) return false;
			string name = MappedButton(mouse);
			return name != null && mConnected[0] && inHeld.Contains("wii:" + name.ToLowerInvariant());
		}

		/// <summary>The driver's name (A, B, PLUS …) of the remote button that acts as that mouse button, or null.</summary>
		internal static string MappedButton(int inMouseButton)
		{
			if (!mMouseMapping.TryGetValue(inMouseButton, out WiiButton button)) return null;
			foreach (KeyValuePair<string, WiiButton> name in kNames)
				if (name.Value == button) return name.Key;
			return null;
		}

		/// <summary>The state of the remote in that slot this frame.</summary>
		public static WiiRemote GetControllerState(uint inSlot)
		{
			WiiRemote remote = new WiiRemote();
			if (!Connected(inSlot))
			{
				remote.mError = WiiErrorStatus.NoData;
				remote.mFormat = WiiDataFormat.NONE;
				return remote;
			}
			remote.mHeld = mHeld;
			remote.mDown = mHeld & ~mLastHeld;
			remote.mUp = mLastHeld & ~mHeld;
			remote.mAcceleration = mFrameAcceleration;
			remote.mSpeed = mSpeed;
			remote.mError = inSlot == 0 ? mError : WiiErrorStatus.None;
			remote.mFormat = WiiDataFormat.BUTTONS_ACC_POINTER;
			return remote;
		}

		/// <summary>Makes that remote button act as that mouse button (0 left, 1 right …).</summary>
		public static void SetMouseButtonMapping(int inMouseButton, WiiButton inButton)
		{
			mMouseMapping[inMouseButton] = inButton;
		}

		/// <summary>Whether the remote in that slot can report its battery and speaker (it is connected).</summary>
		public static bool IsPadInfoReady(uint inSlot) { return Connected(inSlot); }

		/// <summary>The battery and speaker report of the remote in that slot.</summary>
		public static WiiPadInfo GetPadInfo(uint inSlot)
		{
			return new WiiPadInfo
			{
				asyncResult = Connected(inSlot) ? WiiErrorStatus.None : WiiErrorStatus.NoData,
				lowBattery = false,
				soundBufferNearEmpty = false,
			};
		}

		/// <summary>Drops the remote in that slot; it reports NoData until one of its buttons is pressed.</summary>
		public static void Disconnect(uint inSlot)
		{
			if (!Connected(inSlot)) return;
			mConnected[inSlot] = false;
			Debug.Log("Remote " + inSlot + " disconnected.");
		}

		/// <summary>Stops the sound played on that remote's speaker: none is ever played here.</summary>
		public static void StopRemoteAudio(int inSlot) { }

		/// <summary>Stops that remote's rumble: it never rumbles here.</summary>
		public static void StopRumbleMotorPlayback(int inSlot) { }

		private static bool Connected(uint inSlot) { return inSlot < kSlots && mConnected[inSlot]; }
	}
}
