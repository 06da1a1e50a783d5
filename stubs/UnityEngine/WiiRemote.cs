// Plain stand-in for the console: one remote's state in one frame.
namespace UnityEngine
{
	/// <summary>One remote's state in the frame it was read (WiiInput.GetControllerState): a copy that does
	/// not change afterwards. A remote that was never read (the default value) holds no buttons.</summary>
	public struct WiiRemote
	{
		internal uint mHeld, mDown, mUp;
		internal Vector3 mAcceleration;
		internal float mSpeed;
		internal WiiErrorStatus mError;
		internal WiiDataFormat mFormat;

		/// <summary>Whether the button is held this frame.</summary>
		public bool GetButton(WiiButton inButton) { return (mHeld & (uint)inButton) != 0; }
		/// <summary>Whether the button went down this frame.</summary>
		public bool GetButtonDown(WiiButton inButton) { return (mDown & (uint)inButton) != 0; }
		/// <summary>Whether the button came up this frame.</summary>
		public bool GetButtonUp(WiiButton inButton) { return (mUp & (uint)inButton) != 0; }

		/// <summary>The accelerometer's reading, in g, in the remote's own axes (x across, y along the remote, z
		/// out of its face), as the driver set it (zero until it sets one); a remote at rest reads 1 g upward.</summary>
		public Vector3 acceleration { get { return mAcceleration; } }
		/// <summary>The length of the acceleration, in g.</summary>
		public float accelerationMagnitude { get { return mAcceleration.magnitude; } }
		/// <summary>How fast the acceleration's length changes, in g per second (real time, one frame being
		/// 1/60 s): positive while it grows, negative while it falls, 0 when steady.</summary>
		public float accelerationSpeed { get { return mSpeed; } }
		/// <summary>Which way is up, as a unit vector in the remote's own axes, taken from the acceleration's
		/// direction (a remote at rest feels only gravity): y is how far the remote's length points up (+) or
		/// down (−), z how far its face looks up, x how far its side does. Zero when there is no reading.</summary>
		public Vector3 verticalOrientation
		{
			get
			{
				float length = mAcceleration.magnitude;
				return length > 0f ? mAcceleration / length : Vector3.zero;
			}
		}
		/// <summary>What the remote's reports hold; NONE when no remote is connected.</summary>
		public WiiDataFormat dataFormat { get { return mFormat; } }
		/// <summary>The remote's link status: None when connected, NoData when the slot has no remote.</summary>
		public WiiErrorStatus error { get { return mError; } }
	}
}
