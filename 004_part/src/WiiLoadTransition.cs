/*
 * Moves the game from one level to the next through an intermediate scene. On waking it unloads
 * the assets of the level it last loaded. It then loads the level named in mNextLevel in one of
 * three ways: at once, after the loading screen passes its global-data phase, or on an A press.
 * Before each load it sends memory and object-count figures to a tracker object.
 */
using UnityEngine;

public class WiiLoadTransition : MonoBehaviour
{
	public const string TRANSITION_LEVEL = "LoadTransition";
	
	/// <summary>
	/// Set before the transition scene loads and cleared when it is used, so it must be set again
	/// for every transition.
	/// </summary>
	public static string mNextLevel = "";
	public static bool mWaitForButton = false;
	
	private static string mLastLevel = "";
	/// <summary>
	/// Object count taken at the previous load, kept so the gain between loads can be reported.
	/// </summary>
	private static int mLastObjectCount = 0;
	
	
	private void Awake()
	{
		Debug.Log ("TRANSITION FROM: " + mLastLevel + ", TO: " + mNextLevel);
		
		if (mLastLevel != "")
		{
			Application.UnloadLevelAssets(mLastLevel, true);
		}
		
		// Cleared so a later Awake does not unload the same level's assets a second time.
		mLastLevel = "";
	}
	
	private void Start()
	{
		// When the loading screen is active, loading waits for Update to see its transition phase
		// complete.
		if (mWaitForButton == false && WiiLoadingScreen.pActive == false)
		{
			LoadNextLevel();
		}
	}
	
	private void Update()
	{
		// This is also false when no loading screen instance exists, so in that case only Start
		// can trigger the load.
		if (WiiLoadingScreen.pTransitionPhaseComplete == false)
			return;
		
		if (mWaitForButton == true)
		{
			WiiRemote wii = WiiInput.GetControllerState(0);
			
			// Skips a frame in which a UI click was already handled, so one A release is not used
			// twice.
			if (UiInterface.mClickProcessedFrame != Time.frameCount)
			{
				if (wii.GetButtonUp(WiiButton.PAD_A)
				|| (Application.isEditor == true && Input.GetKeyUp("a")))
				{
					// Marking the input as processed and resetting the axes keep this same release
					// from reaching other handlers this frame.
					UiInterface.MarkInputProcessed();
					Input.ResetInputAxes();
					
					LoadNextLevel();
				}
			}
		}
		else
		{
			LoadNextLevel();
		}
	}
	
	private int GetObjectCount()
	{
		// Counts every loaded Object, assets and hidden ones included; a null result counts as 0.
		Object[] array = FindObjectsOfTypeAll(typeof(Object));
		
		if (array != null)
		{
			return array.Length;
		}
		else
		{
			return 0;
		}
	}
	
	private void LoadNextLevel()
	{
		int stackPointer = GetObjectCount();
		
		GameObject tracker = GameObject.Find("PfObjectTracker");
		
		if (tracker != null)
		{
			tracker.SendMessage("OnMem1TransUpdate", (int)WiiPerf.GetLargestFreeBlock(1), 
				SendMessageOptions.DontRequireReceiver);
			
			tracker.SendMessage("OnMem2TransUpdate", (int)WiiPerf.GetLargestFreeBlock(2), 
				SendMessageOptions.DontRequireReceiver);
			
			// Example: 1200 objects now and 1000 at the previous load report a gain of 200.
			tracker.SendMessage("OnObjectGainUpdate", stackPointer - mLastObjectCount, 
				SendMessageOptions.DontRequireReceiver);
		}
		
		mLastObjectCount = stackPointer;
		
		// Remembered so that the next Awake of the transition scene unloads this level's assets.
		mLastLevel = mNextLevel;
		mNextLevel = "";
		
		if (mLastLevel != "")
		{
			Application.LoadLevel(mLastLevel);
		}
		else
		{
			Debug.LogError("ERROR: NEXT LEVEL NOT SPECIFIED IN TRANSITION LEVEL!!");
		}
	}
}
