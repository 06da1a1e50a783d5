using System;
using UnityEngine;


/// <summary>
///  This is the main control of the intro startup.
/// </summary>
public class ProductStartup : MonoBehaviour
{
	public static bool _ShowMenuItemID = false;
	public static bool _ResMenuCheat = false;
	
	/// <summary>
	/// Static so UiStartup can read it through pIsReady. This class sets it only on the non-reset
	/// path, so after a reset the intro never reports ready from here.
	/// </summary>
	private static bool mIsReady = false;
	
	private bool mInitialized = false;
	private bool mReloadingDataFromReset = false;
	
	public static bool pIsReady
	{
		get { return(mIsReady); }
		set { mIsReady = value; }
	}


	///	<summary>Called when object is being created and becomes active.</summary>
	private void Awake()
	{
		// Only a fresh boot turns on the logo screen. After a console reset the game mode is no
		// longer NONE, and UiStartup keeps whatever state the scene gave it.
		if (WiiFrameUpdate.pGameMode == GameMode.NONE)
		{
			Debug.Log("NOTE: Starup screen enabled -- NO RESET DETECTED!!");
			// -1 means no save slot is chosen. Update treats -1 outside NONE as an error.
			WiiFrameUpdate.pSlotIndex = -1;
			
			UiStartup control = GetComponent(typeof(UiStartup)) as UiStartup;
			
			if (control != null)
				control.enabled = true;
		}
		
		// Done in Awake so the buffers exist before any Update can reach a LoadLevel call.
		DefineBundleBuffers();
		
		// Debug memory info
		Debug.logCallStack			= false;
		WiiPerf.dumpGCAllocationStacktrace	= 0;
		WiiPerf.logObjectLifetime		= false;
		
		WiiLoadTransition.mWaitForButton		= false;
		WiiMemoryStatus.mEnabled				= false;
		ShowObjectStats.mEnabled				= false;
		JetpackGame.mCheatsEnabled				= false;
		// Cleared on every Awake, including the one after a reset.
		_ResMenuCheat							= false;  // clear this every time
	}


	///	<summary>Called at object creation.</summary>
	private void DefineBundleBuffers()
	{
		// Each array passed to DefineBundleBuffer is defined as one buffer, as the badge comment
		// below describes.
		string[] bundleBuf1 = {
									"GameMenu",			// 2-
									"PearlPush",		// 3-
									"BubbleTrouble",	// 4-
									"DanceScene",		// 5-
									"MountainJetpack",	// 6-
									"AvatarCreator",	// 7-
									"IslandHub",		// 8-
									"TreeHouse",		// 9-
									"GoonLagoon",		// 10-
									"ScubaHub",			// 11-
									"MerCaverns",		// 12-
									"EggPush",			// 13-
									"FashionShow",		// 14-
									"MantaRay",			// 15-
									"RubbleTrouble",	// 16-
									"AdvWii_Intro",		// 17-
									"AdvWii_Outro"		// 18-
								};
		
		
		// Define small set items
		string[] bundleSmall = {
								"LoadTransition"
								};		
		
		// Achievement badges are 64x64 and really only needed in achievement menu,
		// so just give them 1 buffer together. 
		// NOTE: Game will fail to load badge bundles if too many of them
		string[] bundleBuf2 = {
								"GrpMcM001S01",
								"GrpMcM002S01",
								"GrpMcM003S01",
								"GrpMcM004S01",
								"GrpMcM005S01",
								"GrpMcM006S01",
								"GrpMcM007S01",
								"GrpMcM008S01",
								"GrpMcM009S01",
								"GrpMcM010S01",
								
								"GrpMcM011S01",
								"GrpMcM012S01",
								"GrpMcM013S01",
								"GrpMcM014S01",
								"GrpMcM015S01",
								"GrpMcM016S01",
								"GrpMcM017S01",
								"GrpMcM018S01",
								"GrpMcM019S01",
								"GrpMcM020S01",

								"GrpMcM021S01",
								"GrpMcM022S01",
								"GrpMcM023S01",
								"GrpMcM024S01",
								"GrpMcM025S01",
								"GrpMcM026S01",
								"GrpMcM027S01",
								"GrpMcM028S01",
								"GrpMcM029S01",
								"GrpMcM030S01",
								
								"GrpGLM01","GrpGLM02","GrpGLM03","GrpGLM04","GrpGLM05",
								"GrpGLM06","GrpGLM07","GrpGLM08","GrpGLM09","GrpGLM10",
								"GrpGLM11","GrpGLM12","GrpGLM13","GrpGLM14","GrpGLM15",
								"GrpGLM16","GrpGLM17","GrpGLM18","GrpGLM19","GrpGLM20",
								"GrpGLM21","GrpGLM22","GrpGLM23","GrpGLM24","GrpGLM25",
								"GrpGLM26","GrpGLM27","GrpGLM28","GrpGLM29","GrpGLM30",
									  
								"GrpBTEasy01","GrpBTEasy02","GrpBTEasy03","GrpBTEasy04","GrpBTEasy05",
								"GrpBTEasy06","GrpBTEasy07","GrpBTEasy08","GrpBTEasy09","GrpBTEasy10",
								"GrpBTMedium01","GrpBTMedium02","GrpBTMedium03","GrpBTMedium04","GrpBTMedium05",
								"GrpBTMedium06","GrpBTMedium07","GrpBTMedium08","GrpBTMedium09","GrpBTMedium10",
								"GrpBTHard01","GrpBTHard02","GrpBTHard03","GrpBTHard04","GrpBTHard05",
								"GrpBTHard06","GrpBTHard07","GrpBTHard08","GrpBTHard09","GrpBTHard10",
									  
								"GrpRTEasy01","GrpRTEasy02","GrpRTEasy03","GrpRTEasy04","GrpRTEasy05",
								"GrpRTEasy06","GrpRTEasy07","GrpRTEasy08","GrpRTEasy09","GrpRTEasy10",
								"GrpRTMedium01","GrpRTMedium02","GrpRTMedium03","GrpRTMedium04","GrpRTMedium05",
								"GrpRTMedium06","GrpRTMedium07","GrpRTMedium08","GrpRTMedium09","GrpRTMedium10",
								"GrpRTHard01","GrpRTHard02","GrpRTHard03","GrpRTHard04","GrpRTHard05",
								"GrpRTHard06","GrpRTHard07","GrpRTHard08","GrpRTHard09","GrpRTHard10",
								
								"GrpMjJetEa01","GrpMjJetEa02","GrpMjJetEa03","GrpMjJetEa04","GrpMjJetEa05",
								"GrpMjJetMed01","GrpMjJetMed02","GrpMjJetMed03","GrpMjJetMed04","GrpMjJetMed05",
								"GrpMjJetHrd01","GrpMjJetHrd02","GrpMjJetHrd03","GrpMjJetHrd04","GrpMjJetHrd05",
								
								"GrpMantaRayEa01","GrpMantaRayEa02","GrpMantaRayEa03","GrpMantaRayEa04","GrpMantaRayEa05",
								"GrpMantaRayMed01","GrpMantaRayMed02","GrpMantaRayMed03","GrpMantaRayMed04","GrpMantaRayMed05",
								"GrpMantaRayHrd01","GrpMantaRayHrd02","GrpMantaRayHrd03","GrpMantaRayHrd04","GrpMantaRayHrd05",

								"GrpPearlPushEasy01","GrpPearlPushEasy02","GrpPearlPushEasy03","GrpPearlPushEasy04","GrpPearlPushEasy05",
								"GrpPearlPushEasy06","GrpPearlPushEasy07","GrpPearlPushEasy08","GrpPearlPushEasy09","GrpPearlPushEasy10",
								"GrpPearlPushMed01","GrpPearlPushMed02","GrpPearlPushMed03","GrpPearlPushMed04","GrpPearlPushMed05",
								"GrpPearlPushMed06","GrpPearlPushMed07","GrpPearlPushMed08","GrpPearlPushMed09","GrpPearlPushMed10",
								"GrpPearlPushHard01","GrpPearlPushHard02","GrpPearlPushHard03","GrpPearlPushHard04","GrpPearlPushHard05",
								"GrpPearlPushHard06","GrpPearlPushHard07","GrpPearlPushHard08","GrpPearlPushHard09","GrpPearlPushHard10",
								
								"GrpEggPushEasy01","GrpEggPushEasy02","GrpEggPushEasy03","GrpEggPushEasy04","GrpEggPushEasy05",
								"GrpEggPushEasy06","GrpEggPushEasy07","GrpEggPushEasy08","GrpEggPushEasy09","GrpEggPushEasy10",
								"GrpEggPushMed01","GrpEggPushMed02","GrpEggPushMed03","GrpEggPushMed04","GrpEggPushMed05",
								"GrpEggPushMed06","GrpEggPushMed07","GrpEggPushMed08","GrpEggPushMed09","GrpEggPushMed10",
								"GrpEggPushHard01","GrpEggPushHard02","GrpEggPushHard03","GrpEggPushHard04","GrpEggPushHard05",
								"GrpEggPushHard06","GrpEggPushHard07","GrpEggPushHard08","GrpEggPushHard09","GrpEggPushHard10"
		};
		
		
		// Pre-alloc a bunch of memory to avoid alloc errors at end of scene
		// load if patner is streaming
		byte[]	memBuf = new byte[1024 * 6144];
	
		// The pre-alloc is 1024 * 6144 = 6,291,456 bytes, which is 6 MB.
		if (memBuf != null)
			Debug.Log("GC pre-alloc size: " + memBuf.Length);
		else
			Debug.LogError("ERROR: Failed to pre-allocate gc buffer!");
	
		// Important: These calls must be done before any LoadLevel() calls
		Application.DefineBundleBuffer(bundleBuf1);
		Application.DefineBundleBuffer(bundleSmall);	
		Application.DefineBundleBuffer(bundleBuf2);
	}


	///	<summary>Called every frame.</summary>
	private void Update()
	{
	 	// The reset check runs once, on the first frame, after every Awake has finished.
	 	if (!mInitialized)
		{
			mInitialized = true;
			
			// Outside NONE this is a relaunch after a console reset, and pSlotIndex still holds
			// the slot from before it.
			if (WiiFrameUpdate.pGameMode != GameMode.NONE)
			{
				int	slot = WiiFrameUpdate.pSlotIndex;
				
				if (slot != -1)
				{
					// We got a reset...process back into game, start loading user data
					mReloadingDataFromReset = true;
					// The flag is set when loading starts, so later frames wait for the data
					// instead of setting mIsReady.
					WiiFrameUpdate.LoadUserDataBySlot(slot, true);
					
					Debug.Log("NOTE: Reset detected, loading user data from slot: " + slot);
				}
				else
					Debug.LogError("ERROR: Slot index not set on an application reset!");
			}
		}
		else if (!mIsReady && WiiFrameUpdate.pStartComplete)
		{
			Debug.Log("NOTE: Start complete for WiiFrameUpdate, waiting on data... reset flag: " + mReloadingDataFromReset);
			
			// This is polled every frame once start is complete. On the reset path it waits until
			// the data loads or a NAND error shows up.
			if (mReloadingDataFromReset == true)
			{
				// This is a reset, wait until user data is loaded
				if (WiiFrameUpdate.pWiiState == WiiState.NANDERROR)
				{
					// The reset is abandoned. Saved reset values are cleared and the game goes to
					// the main menu instead.
					Debug.LogError("ERROR: NAND error detected, RESET CANCELLED!!");
					
					// Clear reset values as those surfaces are not valid
					RsResourceManager.ClearResetValues();
					
					// Quit and start at main menu
				  	RsResourceManager.LoadLevel("GameMenu");
				}
				else if (WiiFrameUpdate.pIsLoaded == true)
				{
					Debug.LogError("NOTE: Processing reset...");
					
					RsResourceManager.ProcessReset();
				}
			}
			else
				mIsReady = true;
		}
	}
}
