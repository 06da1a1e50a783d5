/*
 * Runs one persistent full-screen overlay that steps a level change through ordered phases. It
 * fades to _FadeColor while lowering the audio, waits for the transition scene and optionally
 * spends a frame on global data. It then waits for the destination scene, loads its extension
 * scenes additively, fades back in and deactivates. Create reuses the single instance registered
 * in Awake, resets its per-run state and sets the starting phase. The caller's callback fires at
 * most once, when the fade-out finishes or the transition scene is seen, and FadeOutAndDestroy
 * must be called before the closing fade-in can begin.
 */
using UnityEngine;

/// <summary>
/// If you want the level transition to be seamless, you must use the project's root level as the 
/// transition level.  Also, you cannot have any renderes, GUIs, or other gameobjects active in input
/// when the transition level is loaded.  This script simply overlays the loading with a black screen, 
/// but that is volatile.
/// </summary>

public class WiiLoadingScreen : MonoBehaviour
{
	public delegate void LoadEvent (string inLevel);
	
	
	/// <summary>
	/// Phases advance by incrementing this value, and pTransitionPhaseComplete compares by order,
	/// so the members must stay in this sequence.
	/// </summary>
	public enum Phase
	{
		INACTIVE = 0,
		FADE_OUT, 
		WAIT_FOR_LOADING_TRANSITION,
		LOAD_GLOBAL_DATA,
		WAIT_FOR_NEXT_LEVEL,
		WAIT_FOR_FADE_IN_AND_DESTROY,
		FADE_IN_AND_DESTROY
	}
	
	public Texture _FadeTexture;
	public Color _FadeColor = Color.black;
	public float _FadeTime;
	public float _ChangeDelay = -1f;
	
	private string mTransitionLevel = WiiLoadTransition.TRANSITION_LEVEL;
	private string mLevelToLoad = "";
	private string mLoadingMessage = "";
	
	/// <summary>
	/// The single registered instance; its object survives scene loads because Awake marks it
	/// persistent.
	/// </summary>
	private static WiiLoadingScreen mInstance;
	private Phase mCurrentPhase = Phase.INACTIVE;
	/// <summary>
	/// A value of 0 means the current phase has not begun timing; the waiting phases set it on
	/// their first qualifying frame and advance on the next one, which adds one frame of delay.
	/// </summary>
	private float mStartTime = 0;
	private float mEndTime = 0;
	private LoadEvent mLoadCallback;
	private bool mMarkForFadeOut = false;
	private bool mLoadGlobalData = false;
	/// <summary>
	/// Extension scenes still to load, counted down by one per frame.
	/// </summary>
	private int mAdditiveLevelCount;
	/// <summary>
	/// Keeps the engine loading screen from being switched on or off again while it is already in
	/// that state.
	/// </summary>
	private bool mLoadingModeActive = false;
	
	
	public static bool pActive
	{
		// True from Create until the final fade-in deactivates the object.
		get { return (mInstance != null && mInstance.gameObject.active); }
	}
	
	public static bool pTransitionPhaseComplete
	{
		// True from WAIT_FOR_NEXT_LEVEL onward, once global data has been handled; false when no
		// instance exists.
		get { return (mInstance != null && mInstance.mCurrentPhase > Phase.LOAD_GLOBAL_DATA); }
	}
	
	public string pTransitionLevel
	{
		get { return mTransitionLevel; }
		set { mTransitionLevel = value; }
	}
	
	public bool pLoadGlobalData
	{
		get { return mLoadGlobalData; }
		set { mLoadGlobalData = value; }
	}


// MONOBEHAVIOUR //////////////////////////////////////////////////////////////
	
	private void Awake()
	{
		// A second copy is destroyed without persisting or registering, so only the first instance
		// is ever driven or drawn.
		if (mInstance != null)
		{
			Debug.LogError("ERROR: There is more than one instance of the loading screen!!");
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
				
		// Starts hidden, so Update and OnGUI do not run until Create activates the object.
		gameObject.active = false;
		
		mInstance = this;
				
	}

	private void OnGUI()
	{
		// Covers the whole screen with the default skin, tinted by _FadeColor, whose alpha the
		// phases animate.
		GUI.depth = 1;
		GUI.skin = null;
		
		GUI.color = _FadeColor;
		
		Rect rect = new Rect(0, 0, Screen.width, Screen.height);
		GUI.DrawTexture(rect, _FadeTexture);
	}
	
	private void EnableLoadingMode()
	{
		// Volume is forced to zero on every call, even when loading mode is already on.
		SnChannel.pGlobalVolume = 0;
		
		if (mLoadingModeActive == true)
			return;
		
		mLoadingModeActive = true;
		Application.EnableLoadingScreen(2);
	}
	
	private void DisableLoadingMode()
	{
		if (mLoadingModeActive == false)
			return;
		
		mLoadingModeActive = false;
		Application.EnableLoadingScreen(0);
	}
		
	private void Update()
	{
		Debug.Log ("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ LOAD SCREEN - PHASE: " + mCurrentPhase + ", START: " + mStartTime + ", END: " + mEndTime + ", TIME: " + Time.time);
		
		switch (mCurrentPhase)
		{

			case Phase.FADE_OUT:
			
				// On the first frame of the fade, fixes the time window and calls
				// ForcedSaveRecord2 once.
				if (mStartTime == 0f)
				{
					mStartTime = Time.time;
					mEndTime = mStartTime + _FadeTime;
					
					WiiFrameUpdate.ForcedSaveRecord2();
				}
				
				if (_FadeTime > 0f && Time.time < mEndTime)
				{
					// Example: with _FadeTime 0.5 started at 10.0, at Time.time 10.25 t is 0.5, so
					// alpha is 0.5 and volume is 0.5.
					float t = Mathf.InverseLerp(mStartTime, mEndTime, Time.time);
					
					_FadeColor.a = Mathf.Lerp(0f, 1f, t);
					SnChannel.pGlobalVolume = 1f - _FadeColor.a;
				}
				else if (mLoadGlobalData == true && WiiFrameUpdate.pLastSaveComplete == false)
				{
					Debug.Log ("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ SAVING IN PROGRESS!!");
					break;
				}
				else
				{				
					mStartTime = 0f;
					mEndTime = 0f;
					_FadeColor.a = 1f;
					SnChannel.pGlobalVolume = 0f;
					mCurrentPhase ++;
	            
					// The callback receives the destination level name and is cleared, so it
					// cannot fire again in a later phase.
					if (mLoadCallback != null)
					{
						mLoadCallback(mLevelToLoad);
						mLoadCallback = null;
					}
					
					EnableLoadingMode();
				}
					
				break;
				
			
			case Phase.WAIT_FOR_LOADING_TRANSITION:
							
				// Waits for the transition scene to be loaded, then one more frame, before
				// advancing and firing the callback if it has not fired yet.
				if (Application.loadedLevelName == mTransitionLevel)
				{
					EnableLoadingMode();
					
					if (mStartTime == 0f)
					{
						mStartTime = Time.time;
					}
					else
					{
						mStartTime = 0f;
						mEndTime = 0f;
						mCurrentPhase ++;
		            
						if (mLoadCallback != null)
						{
							mLoadCallback(mLevelToLoad);
							mLoadCallback = null;
						}
					}
				}
				break;
				
			
			case Phase.LOAD_GLOBAL_DATA:
				
				EnableLoadingMode();
				
				// Global data adds one frame before advancing, and the flag is reset, so the next
				// run skips this step unless the flag is set again.
				if (mLoadGlobalData == true)
				{					
					if (mStartTime == 0f)
					{
						mStartTime = Time.time;
					}
					else
					{
						mStartTime = 0f;
						mEndTime = 0f;
		            	mCurrentPhase ++;
						mLoadGlobalData = false;
					}
				}
				else
				{
					mCurrentPhase ++;
				}
				
				break;
				
			
			case Phase.WAIT_FOR_NEXT_LEVEL:
				
				EnableLoadingMode();
				
				// Advances one frame after any scene other than the transition scene becomes
				// loaded.
				if (Application.loadedLevelName != mTransitionLevel)
				{
					if (mStartTime == 0f)
					{
						mStartTime = Time.time;
					}
					else
					{
						mStartTime = 0f;
						mEndTime = 0f;
						mCurrentPhase ++;
					}
				}
				
				break;
				
			
			case Phase.WAIT_FOR_FADE_IN_AND_DESTROY:
				
				EnableLoadingMode();
			
				// Loads one extension scene per frame, counting down; for example, with
				// pCurrentLevel "Hub" and a count of 2 it loads Hub_Ext2 and then Hub_Ext1.
				if (mAdditiveLevelCount > 0)
				{
					string addLevel = RsResourceManager.pCurrentLevel + "_Ext" + mAdditiveLevelCount;
					Debug.Log ("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ LOADING ADDITIVE LEVEL: " + addLevel);
					
					Application.LoadLevelAdditive(addLevel);
					--mAdditiveLevelCount;
				}
				else if (mMarkForFadeOut == true)
				{
					// The fade-in needs FadeOutAndDestroy to have been called, and it also waits
					// while avatar data is initialized but not yet ready.
					if (AvatarData.pIsReady == false && AvatarData.pIsInitialized == true)
					{						
						Debug.Log ("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ AVATAR DATA LOAD IN PROGRESS!!");
						break;
					}
						
					mCurrentPhase ++;
				}
				
				break;
				
			
			case Phase.FADE_IN_AND_DESTROY:
				
				DisableLoadingMode();			
				
				if (mStartTime == 0f)
				{
					mStartTime = Time.time;
					mEndTime = mStartTime + _FadeTime;
				}
				
				if (_FadeTime > 0f && Time.time < mEndTime)
				{
					float t = Mathf.InverseLerp(mStartTime, mEndTime, Time.time);
					
					// Mirrors the fade-out: alpha runs from 1 to 0 while volume rises in step,
					// ending at full volume.
					_FadeColor.a = Mathf.Lerp(1f, 0f, t);
					SnChannel.pGlobalVolume = 1f - _FadeColor.a;
				}
				else
				{
					mStartTime = 0f;
					mEndTime = 0f;
					_FadeColor.a = 0f;
					SnChannel.pGlobalVolume = 1f;
					
					mCurrentPhase = Phase.INACTIVE;
					
					// Deactivating the object stops Update and OnGUI and lets Create start a new
					// run.
					gameObject.SetActiveRecursively(false);

					Debug.Log ("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ LOAD SCREEN DESTROYED!!");
					
				}
				break;

		}
		
	}

	
// STATIC FUNCTIONS ///////////////////////////////////////////////////////////

	public void FadeOutAndDestroy()
	{
		// Only releases WAIT_FOR_FADE_IN_AND_DESTROY to move on; Create clears the flag for each
		// run.
		mMarkForFadeOut = true;
	}
	
	public static WiiLoadingScreen Create (string inLevel, LoadEvent inCallback, Phase inStartPhase)
	{
		// Uses the default transition scene name.
		return Create (inLevel, inCallback, inStartPhase, WiiLoadTransition.TRANSITION_LEVEL);
	}
		
	public static WiiLoadingScreen Create (string inLevel, LoadEvent inCallback,  Phase inStartPhase, string inTransitionLevel)
	{
		
		Debug.Log ("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ LOAD SCREEN CREATED!!");
	
		
		// Returns null and changes nothing when no instance was registered or a run is already
		// active.
		if (mInstance == null)
		{
			Debug.LogError("ERROR: Failed to find instance of WiiLoadingScreen script!");
			return null;
		}
		
		if (mInstance.gameObject.active == true)
		{
			Debug.LogError("ERROR: WiiLoadingScreen is already active!");
			return null;
		}
		
		mInstance.gameObject.active = true;
		
		mInstance.mStartTime = 0;
		mInstance.mEndTime = 0;
		mInstance.mMarkForFadeOut = false;
		mInstance.mTransitionLevel = inTransitionLevel;
		mInstance.mLevelToLoad = inLevel;
		mInstance.mAdditiveLevelCount = ProductConfig.GetAdditiveLevelCount(inLevel);
		mInstance.mLoadCallback = inCallback;
		mInstance.mCurrentPhase = inStartPhase;
		
		// Sets the starting opacity to fit the phase: transparent for a fade-out and opaque for
		// the later waiting and fade-in phases; INACTIVE and LOAD_GLOBAL_DATA keep whatever alpha
		// was left before.
		switch (inStartPhase)
		{
			case Phase.FADE_OUT:
				mInstance._FadeColor.a = 0f;
				break;
			case Phase.WAIT_FOR_LOADING_TRANSITION:
				mInstance._FadeColor.a = 1f;
				break;
			case Phase.WAIT_FOR_NEXT_LEVEL:
				mInstance._FadeColor.a = 1f;
				break;
			case Phase.WAIT_FOR_FADE_IN_AND_DESTROY:
			case Phase.FADE_IN_AND_DESTROY:
				mInstance._FadeColor.a = 1f;
				break;
				
		}
		
		return mInstance;
	}
	
}
