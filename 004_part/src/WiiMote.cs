/*
 * Provides static helpers over up to four remotes chosen by mControllerMask, where bit i enables
 * remote i and the default of 1 enables remote 0 only. GetWiiRemoteInput refreshes the cached
 * states that the home-button check, the value getters and the status scan read, so it needs to
 * run before them each frame. A separate gesture path filters buffered accelerometer samples into
 * a damped planar swing direction. Controller status is packed into a single error word.
 */
using UnityEngine;
using System;

[Serializable]
public class WiiMote  {
	public const float ACC_PLAY_RADIUS = 0.0f;
	public const float ACC_SENSITIVITY = 1.0f;
	public const float ACC_MAX = 3.3999f;
	public const float ACC_DAMP = 0.6f;
	public const float DIR_VEC_DAMP = 0.9f;
	public const float DIR_SPEED_MIN = 0.2f;
	public const float DIR_SPEED_DAMP = 0.98f;
	
	/// <summary>
	/// Peak direction speed, decayed on every sample; a new swing direction is taken only when the
	/// speed reaches it.
	/// </summary>
	private static float mDirSpeedMax = 0;
	private static Vector3 mNewAcc = new Vector3();
	private static Vector3 mLastAcc = new Vector3();
	private static Vector3 mDirVector = new Vector3();
	private static Vector3 mDirNormal;
	
	private static bool mGestureRecognition = false;
	private static int mControllerMask = 1;
	private static uint mNbControllers = 1;
	private static WiiRemote[] mRemote = new WiiRemote[4];
	private static WiiPadInfo[] mPadInfo = new WiiPadInfo[4];
	
	/// <summary>
	/// Sample buffer that WiiMoteProcessBuffer reads over its first _WiiGestureCounter entries.
	/// </summary>
	public static WiiRemote[] _WiiMoteBuffer = new WiiRemote[256];
	public static Vector3[] _WiiDirBuffer = new Vector3[256];
	public static uint _WiiGestureCounter = 0;
	
	
	public static uint pNbControllers
	{
		get { return mNbControllers; }
		set { mNbControllers = value; }
	}
	
	public static bool pGestureRecognition
	{
		get { return mGestureRecognition; }
		set { mGestureRecognition = value; }
	}


	// Home Button method
	public static bool WiiRemoteCheckForHomeButton()
	{		
		for (int i = 0; i < 4; i++)
		{
			// Only remotes whose bit is set are checked, so with the default mask only remote 0
			// is.
			if ((mControllerMask & (1 << i)) != 0 &&
				mRemote[i].GetButtonDown(WiiButton.HOME) == true)
			{
				return true;
			}
		}
	
		return false;
	}
	

// GAMEPLAY FUNCTIONS /////////////////////////////////////////////////////////

	// Get Wiimote buttons and accelerometers methods
	public static void GetWiiRemoteInput()
	{
		for (int i = 0; i < 4; i++)
		{
			if ((mControllerMask & (1 << i)) != 0)
			{
				mRemote[i] = WiiInput.GetControllerState((uint)i);
			}
		}
		// Remote 0 is refreshed even when its bit is clear, because the getters fall back to it.
		mRemote[0] = WiiInput.GetControllerState((uint)0);
	}

	// Gesture processing methods
	private static void WiiMoteInitSampler()
	{
		// Resets the swing direction to +x and clears the accumulated vector.
		mDirNormal.x = 1.0f;
		mDirNormal.z = 0.0f;
		mDirNormal.y = 0.0f;
		mDirVector.z = 0.0f;
		mDirVector.y = 0.0f;
		mDirVector.x = 0.0f;
	}

	private static void WiiMoteProcessBuffer()
	{
		/* 
		This func process Wiimote data buffer to filter noise
		and extract useful strategical information
		*/
		float f1;
		int i;
		Vector3 dampacc = new Vector3();
		// Walks the samples from newest, at index _WiiGestureCounter-1, down to index 0.
		for (i=0;i<_WiiGestureCounter;i++)
		{		
			// Get Data from Buffer
			mNewAcc = _WiiMoteBuffer[_WiiGestureCounter-1-i].acceleration;
			
			//Data and Noise Filters;
			if (mNewAcc.x >= -WiiMote.ACC_MAX && mNewAcc.x <= WiiMote.ACC_MAX)
				dampacc.x = mNewAcc.x - mLastAcc.x;
			else 
				mNewAcc.x = (dampacc.x *= WiiMote.ACC_DAMP) + mLastAcc.x;
			// For x, y and z, an in-range reading gives its change since the last sample, while a
			// reading beyond ±ACC_MAX is replaced by the last value plus the last change damped by
			// ACC_DAMP. Example: with a last x of 1.0 and a last change of 0.5, a reading of 4.0
			// becomes 1.3.
			if (mNewAcc.y >= -WiiMote.ACC_MAX && mNewAcc.y <= WiiMote.ACC_MAX)
				dampacc.y = mNewAcc.y - mLastAcc.y;
			else 
				mNewAcc.y = (dampacc.y *= WiiMote.ACC_DAMP) + mLastAcc.y;
			if (mNewAcc.z >= -WiiMote.ACC_MAX && mNewAcc.z <= WiiMote.ACC_MAX)
				dampacc.z = mNewAcc.z - mLastAcc.z;
			else 
				mNewAcc.z = (dampacc.z *= WiiMote.ACC_DAMP) + mLastAcc.z;
			
			// Shifting old for the new one
			mLastAcc = mNewAcc;
			
			//  Vector normalization with noise factor (z part of accelerometer)
			// Accelerometer vector correction 
			mDirVector.x *= DIR_VEC_DAMP;
			// The vector decays by DIR_VEC_DAMP and gains the x and y change weighted by 1 minus
			// the z change squared, so a z change of 0.5 gives a weight of 0.75 and one of 1 or
			// more adds nothing.
			mDirVector.y *= DIR_VEC_DAMP;
			mDirVector.z *= DIR_VEC_DAMP;
			f1=dampacc.z;
			if (f1<0.0f) f1=-f1;
			f1=1.0f-f1*f1;
			if (f1>0.0f)
			{
			  mDirVector.x+=f1*dampacc.x;
			  mDirVector.y+=f1*dampacc.y;
			}
			
			// 0 out z part vector
			mDirVector.z=0.0f;
			// The peak decays by 2% per sample, and with z zeroed the length is planar.
			mDirSpeedMax*=WiiMote.DIR_SPEED_DAMP;
			f1=Mathf.Sqrt(mDirVector.x*mDirVector.x+mDirVector.y*mDirVector.y+mDirVector.z*mDirVector.z);
			
			// Some filtering once again for slow acceleration
			if ((f1>=WiiMote.DIR_SPEED_MIN) && (f1>=mDirSpeedMax))
			{
			  // Vector Normalization
			  mDirSpeedMax=f1;
			  // Example: a vector of (0.3, 0.4) has length 0.5, which is at least 0.2; if it also
			  // reaches the decayed peak, the peak becomes 0.5 and the normal becomes (0.6, 0.8).
			  f1=1.0f/f1;
			  mDirNormal.x=f1*mDirVector.x;
			  mDirNormal.y=f1*mDirVector.y;
			  mDirNormal.z=f1*mDirVector.z; 
			  Debug.Log("Vector Normal f1 = " + f1.ToString());
			  Debug.Log("acceleration.ToString() = " + _WiiMoteBuffer[_WiiGestureCounter-1-i].acceleration.ToString());
			  Debug.Log("accelerationSpeed.ToString() = " + _WiiMoteBuffer[_WiiGestureCounter-1-i].accelerationSpeed.ToString());
			  Debug.Log("accelerationMagnitude.ToString() = " + _WiiMoteBuffer[_WiiGestureCounter-1-i].accelerationMagnitude.ToString());
			  Debug.Log("Direction Vector = " + mDirVector.ToString());
			  Debug.Log("Swing Direction = " + mDirNormal.ToString());
		
			} // end if
		} // end for
	} // end WiiMoteProcessBuffer

	public static WiiRemote GetWiiRemoteValues(int nbcontroller)
	{
		// An index whose bit is clear gets remote 0's state instead.
		if ((mControllerMask & (1 << nbcontroller)) != 0)
		{
			return(mRemote[nbcontroller]);
		}
		return(mRemote[0]);
	}
	
	public static WiiDataFormat GetWiiRemoteDataFormat(int nbcontroller)
	{
		if ((mControllerMask & (1 << nbcontroller)) != 0)
		{
			return(mRemote[nbcontroller].dataFormat);
		}
		// Unlike GetWiiRemoteValues, an unmasked index reports NONE instead of falling back to
		// remote 0.
		return(WiiDataFormat.NONE);
	}


// HW FUNCTIONS ///////////////////////////////////////////////////////////////

	// WiiMote Configs Methods
	public static void SetWiiMouseButtons(WiiButton butleft, WiiButton butright)
	{
		// Assigns remote buttons to mouse buttons 0 and 1.
		WiiInput.SetMouseButtonMapping(0, butleft);
		WiiInput.SetMouseButtonMapping(1, butright);
	}
		
	public static void StopWiiContollersFunctions()
	{
		// Stops rumble and audio only on remotes whose bit is set.
		for (int i = 0; i < 4; i++)
		{
			if ((mControllerMask & (1 << i)) != 0)
			{
				WiiInput.StopRumbleMotorPlayback(i);;
				WiiInput.StopRemoteAudio(i);
			}
		}
	}
	
	public static uint GetWiiContollersStatus()
	{
		// ORs codes into one word, with code 1 for low battery, 2 for a near-empty sound buffer, 3
		// for transfer failed, 4 for a communications error and 5 for communications stopped, each
		// plus i*256; for example, low battery on controller 1 gives 257. The loop runs over the
		// first mNbControllers slots regardless of the mask.
		uint error = 0;
		for (uint i=0;i<mNbControllers;i++)
		{
			// Settings functions	
			if (WiiInput.IsPadInfoReady(i))
			{
				mPadInfo[i] = WiiInput.GetPadInfo(i);
				// Pad info counts only when its asyncResult is 0.
				if (mPadInfo[i].asyncResult == 0)
				{
					if(mPadInfo[i].lowBattery == true){	error |= ((i*256)+1);}
					if(mPadInfo[i].soundBufferNearEmpty == true){error |= ((i*256)+2);}
				}
			}
			
			// List Error to be exported 
			if (mRemote[i].error != 0)
			{
				if (mRemote[i].error == WiiErrorStatus.TransferFailed) {error |= ((i*256)+3);}
				if (mRemote[i].error == WiiErrorStatus.CommunicationsError) {error |= ((i*256)+4);}
				if (mRemote[i].error == WiiErrorStatus.CommunicationsStopped){error |= ((i*256)+5);}
			}
		}
		return(error);
	}

}
