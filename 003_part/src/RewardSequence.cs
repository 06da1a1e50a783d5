/*
 * Runs the hub's reward sequences: an intro dialog with the NPC, a helium-tank reward, a clothing
 * and house unlock dialog, and an end-game scene that loads the outro level. Update does nothing
 * while a loading screen is active. When no sequence is playing, it picks the next one from flags
 * in RewardSystem, ProductData and mPlayEndGameSequense and starts it through PlayRewardSequence.
 * While a sequence plays, Update checks its NPC animations and A-button input each frame, and
 * OnSnEvent advances it as VO clips end or stop. EndRewardSequence clears whichever sequence was
 * running and may then start the end game, either here or by loading IslandHub with
 * mPlayEndGameSequense set.
 */
using System;
using System.Collections;
using UnityEngine;

public class RewardSequence : MonoBehaviour
{
	/// <summary>
	/// Links a scene name to the spot where the hub NPC stands for the helium sequence.
	/// PlayHeliumRewardSequence compares _SceneName with RsResourceManager.pLastLevel, ignoring
	/// case.
	/// </summary>
	[Serializable]
	public class NpcPosMarker
	{
		public string _SceneName;
		public Transform _NpcTargetPosition;
	}

    public GameObject _HubNpc;

	// The NPC transforms to be used for replacing the Npc at each level
	public NpcPosMarker[] _NpcPositionMarkers;    

    public Vector3 _FixedCameraOffset;

	// Helium Tank Sequence Data
	public string _NpcHeliumTankAnimation;
	public AudioClip _HeliumRewardVO;
    public AudioClip[] _HeliumRewardDBVO;
	public GameObject _HeliumTankRewardDB;
    public GameObject _HeliumTankObject;
    /// <summary>
    /// Counted in calls to ShowHeliumTankDB, which happen once per frame. With 5, the counter runs
    /// from 0 to 5 and toggles the icons on the sixth call, so they change state every 6 frames.
    /// </summary>
    public int _HeliumTankFlashingDelay = 5;

    // Avatar and House unlock Sequences
    public AudioClip[] _ClothHousingRewardDBVO;
	public GameObject _ClothHousingRewardDB;

	// Intro Sequence
	public string _NpcTalkAnimation;
	public AudioClip[] _NpcIntroDialogs;
	
	// End game sequence
	public AudioClip _NpcEndGameVO;

    /// <summary>
    /// Static, so its value outlives this component when EndRewardSequence loads IslandHub. Update
    /// in the next scene's instance checks it before any other trigger and starts the end game
    /// there.
    /// </summary>
    private static PersistBool mPlayEndGameSequense = new PersistBool("Fu_mPlayEndGameSequense", false);
    private bool mbIsEndGameSequencePlaying = false;
	private NPCAvatar mHubNpcAvatar;
    private Vector3 mNpcOriginalPosition;
    private Quaternion mNpcOriginalRotation;

    // An integer variable that keeps track of the current helium tank count
    private int mHeliumTankCount = 0;

    // Keep track of the tanks to be flashed
    private ArrayList mActiveTanks;
    private int mCurrentFlashCount = 0;

	/// <summary>
	/// Set when the helium VO starts and cleared by OnSnEvent. The helium dialog waits until both
	/// this flag and mbIsHTRAnimPlaying are false.
	/// </summary>
	private bool mbIsRewardVOPlaying = false;
    // indicates that the helium tank reward animation is playing
    private bool mbIsHTRAnimPlaying = false;    
    private bool mbIsHTSequencePlaying = false;
    private bool mbIsCHSequencePlaying = false;
    private bool mbIsIntroSequencePlaying = false;
    /// <summary>
    /// An instance field reset in Start. The intro therefore plays once for each loaded instance
    /// whose previous level was AdvWii_Intro.
    /// </summary>
    private bool mbIsIntroSequencePlayed = false;

    /// <summary>
    /// Index into _NpcIntroDialogs of the clip now playing. OnSnEvent moves it forward one clip at
    /// a time.
    /// </summary>
    private int mCurrentIntroDialog = 0;

    // Camera settings
    private Vector3 mOldCameraOffset;
    private float mOldCameraFocusHeight;
	
	/// <summary>
	/// Hides both dialog boxes and the tank prop and clears every sequence flag, so nothing is
	/// playing until Update starts a sequence.
	/// </summary>
	public void Start()
	{
        mActiveTanks = new ArrayList();

        mbIsIntroSequencePlayed = false;
		
        if (_HeliumTankRewardDB != null)
        {
           _HeliumTankRewardDB.SetActiveRecursively(false);
        }

        if(_ClothHousingRewardDB != null)
        {
            _ClothHousingRewardDB.SetActiveRecursively(false);
        }

        if (_HeliumTankObject != null)
        {
            _HeliumTankObject.active = false;
        }

        mbIsRewardVOPlaying = false;
        mbIsHTRAnimPlaying = false;
        mbIsHTSequencePlaying = false;
        mbIsCHSequencePlaying = false;
        mbIsIntroSequencePlaying = false;
        mbIsEndGameSequencePlaying = false;

        mCurrentFlashCount = 0;
        mCurrentIntroDialog = 0;

		// Baseline tank count. ShowHeliumTankDB lights icons from this index up to the current
		// total, so only newly earned tanks flash: after a reward, the count the game had before it.
		mHeliumTankCount = RewardSystem.mPlayRewardSequence ? RewardSystem.mHeliumTanksBefore.pValue : ProductData.GetHeliumTanks();
		
		// Looping is turned off so each VO clip can finish. OnSnEvent needs those finishes to move
		// on to the next intro line, release the helium dialog, or end the game.
		SnChannel voChannel = (SnChannel)SnChannel.FindChannel("VO_Pool", "VOChannel");
		if(voChannel != null)
		{
			voChannel.audio.loop = false;
		}
		else
		{
			Debug.LogError("VO Channel not found");
		}
	}

    #region PublicAPICalls
    /// <summary>
    /// Starts the sequence for the given id. Ids without a case are ignored.
    /// </summary>
    public void PlayRewardSequence(RewardSequenceID id)
    {
        switch (id)
        {
            case RewardSequenceID.RS_INTRO:
                {
                    PlayIntroRewardSequence();
                }
                break;
            case RewardSequenceID.RS_HELIUMTANK:
                {
                    PlayHeliumRewardSequence();
                }
                break;
            case RewardSequenceID.RS_CLOTHHOUSING:
                {
                    PlayClothHousingRewardSequence();
                }
                break;
        }
    }
    #endregion

    #region IntroSeuqnece
    /// <summary>
    /// Returns before setting mbIsIntroSequencePlaying if the NPC or the player avatar is missing,
    /// so Update tries again next frame. If the NPCAvatar component is missing, the talk animation
    /// plays straight on the NPC's Animation instead.
    /// </summary>
    private void PlayIntroRewardSequence()
    {
        if (_HubNpc == null)
        {
            Debug.LogError("Hub NPC or Reward dialog box missing");
            return;
        }

        mHubNpcAvatar = (NPCAvatar)_HubNpc.GetComponent("NPCAvatar");
        if (mHubNpcAvatar == null)
        {
            Debug.LogWarning("Hub NPC is not has NPCAvatar script component");
        }

        GameObject lAvatar = AvAvatar.pObject;
        if (lAvatar == null)
        {
            Debug.LogError("Avatar is missing");
            return;
        }

        if (mHubNpcAvatar != null)
        {
            mHubNpcAvatar.StartEngagement(true);
        }

        if (_HubNpc.animation == null)
        {
            Debug.LogError("NPC has no animation component");
        }
        else
        {
            if (_HubNpc.animation[_NpcTalkAnimation] == null)
            {
                Debug.LogError("Npc Talk animation missing");
            }
            else
            {
                if (mHubNpcAvatar != null)
                {
                    mHubNpcAvatar.PlayAnim(_NpcTalkAnimation);
                }
                else
                {
                    _HubNpc.animation.Play(_NpcTalkAnimation);
                }
                mbIsHTRAnimPlaying = true;
            }
        }

        mCurrentIntroDialog = 0;
        mbIsIntroSequencePlaying = true;

        // The first dialog clip plays here, and OnSnEvent chains the rest. With an empty array the
        // sequence ends at once, and because the intro flag is already set, EndRewardSequence
        // marks the intro as played.
        if (_NpcIntroDialogs.Length > 0)
        {
            SnChannel.Play(_NpcIntroDialogs[mCurrentIntroDialog], "VO_Pool", 0, true, gameObject);
        }
        else
        {
            EndRewardSequence();
        }
    }
    #endregion

    #region HeliumRewardSequence

	/// <summary>
	/// Moves the NPC to the marker for the level the player came from, then plays the tank
	/// animation with its prop and the reward VO. The playing flag is set even if the animation or
	/// the VO is missing; the missing part's flag stays false, so Update opens the dialog without
	/// waiting for it.
	/// </summary>
	private void PlayHeliumRewardSequence()
	{
		if(_HubNpc == null)
		{
            Debug.LogError("Hub NPC or Reward dialog box missing");
			return;
		}
		
		mHubNpcAvatar = (NPCAvatar)_HubNpc.GetComponent("NPCAvatar");
		if(mHubNpcAvatar == null)
		{        
            Debug.LogWarning("Hub NPC does not have NPCAvatar script component");
		}

        GameObject lAvatar = AvAvatar.pObject;
        if (lAvatar == null)
        {
            Debug.LogError("Avatar is missing");
            return;
        }

        Transform pLevelNpcTransform = null;
        // The loop does not break, so if several markers match, the last one wins. If none match,
        // the NPC stays where it is and the sequence goes on.
        foreach (NpcPosMarker lPos in _NpcPositionMarkers)
        {
            if (String.Compare(lPos._SceneName, RsResourceManager.pLastLevel, true) == 0)
            {
                pLevelNpcTransform = lPos._NpcTargetPosition;
            }
        }

        if (pLevelNpcTransform == null)
        {
            Debug.LogError("No target position to place NPC for sequence : " + RsResourceManager.pLastLevel);
        }
        else
        {
            _HubNpc.transform.position = pLevelNpcTransform.position;
        }

        #region NPC ANIMATION
        if (mHubNpcAvatar != null)
        {
            mHubNpcAvatar.StartEngagement(true);
        }

        if (_HubNpc.animation == null)
        {
            Debug.LogError("NPC has no animation component");
        }
        else
        {
            if (_HubNpc.animation[_NpcHeliumTankAnimation] == null)
            {
                Debug.LogError("Helium tank animation missing");
            }
            else
            {
                if (mHubNpcAvatar != null)
                {
                    mHubNpcAvatar.PlayAnim(_NpcHeliumTankAnimation);
                }
                else
                {
                    _HubNpc.animation.Play(_NpcHeliumTankAnimation);
                }
                mbIsHTRAnimPlaying = true;
                // The tank prop is shown only while the animation plays. Update hides it again
                // once IsAnimationEnded reports the animation done.
                if (_HeliumTankObject != null)
                {
                    _HeliumTankObject.active = true;
                }
            }
        }
        #endregion
		
        #region VO_Play
        if (_HeliumRewardVO == null)
        {
            Debug.LogError("Helium reward VO is missing");
        }
        else
        {
            SnChannel.Play(_HeliumRewardVO, "VO_Pool", 0, true, gameObject);
            mbIsRewardVOPlaying = true;            
        }
        #endregion

		mbIsHTSequencePlaying = true;		
	}

    /// <summary>
    /// This function shows the helium tank DB until the user explicitly presses
    /// the ok button
    /// </summary>
	private void ShowHeliumTankDB()
	{
        // Without the dialog the sequence is ended here, so Update does not keep calling this
        // method.
        if (_HeliumTankRewardDB == null)
        {
            Debug.LogError("Hub NPC or Reward dialog box missing");
            EndRewardSequence();
            return;
        }

        if (_HeliumTankRewardDB.active)
        {
            // Start animations on the dialog box
            if (mCurrentFlashCount >= _HeliumTankFlashingDelay)
            {
                foreach (UiAnim2D lAnim in mActiveTanks)
                {
                    if (lAnim.GetCurrAnimName() == "Complete")
                    {
                        lAnim.Play("Empty");
                    }
                    else
                    {
                        lAnim.Play("Complete");
                    }
                }

                mCurrentFlashCount = 0;
            }
            else
            {
                mCurrentFlashCount++;
            }
			
            WiiRemote lWii = WiiInput.GetControllerState(0);
            // Frames in which the UI has already handled a click are skipped, as are paused
            // frames. The A press is then marked processed and the input axes reset, so no other
            // handler acts on the same press this frame.
            if (UiInterface.mClickProcessedFrame != Time.frameCount && !WiiFrameUpdate.pIsGamePaused)
            {
                if (Input.GetKeyUp("a") || lWii.GetButtonUp(WiiButton.kButtonA))
                {
                    UiInterface.MarkInputProcessed();
                    Input.ResetInputAxes();

                    // Clearing this flag before ending removes one of the conditions Update uses
                    // to start the helium sequence.
                    RewardSystem.mPlayRewardSequence.pValue = false;
                    EndRewardSequence();
                }
            }
        }
        else
        {
            // This branch runs only on the first call, while the dialog is still hidden. It shows
            // the dialog, lights the newly earned tanks and plays one dialog VO.
            _HeliumTankRewardDB.SetActiveRecursively(true);

            UiRewardHelium lRewardHeliumDB = (UiRewardHelium)_HeliumTankRewardDB.GetComponent("UiRewardHelium");
            if (lRewardHeliumDB != null)
            {
                lRewardHeliumDB._ParentSequence = this;
                UiItem lReward = lRewardHeliumDB.FindItem("HeliumTanks");

                // Holds the current total of tanks, clamped to the number of icons. For example,
                // with a baseline of 3, a total of 5 and 10 icons, icons 3 and 4 light up and
                // flash; with a total of 12, only 10 icons can be used. If the baseline is already
                // at or above the total, no icon flashes.
                int lTankDifference = ProductData.GetHeliumTanks();

                // Cleanup for bad set up
                if (lTankDifference > lReward.GetNumChildren())
                {
                    lTankDifference = lReward.GetNumChildren();
                }

                for (int i = mHeliumTankCount; i < lTankDifference; i++)
                {
                    UiAnim2D lItem = (UiAnim2D)lReward.FindChildItemAt(i);
                    if (lItem != null)
                    {
                        lItem.Play("Complete");
                        mActiveTanks.Add(lItem);
                    }
                }

                // Moves the baseline forward, so a later helium sequence in this instance lights
                // only tanks earned after this one.
                mHeliumTankCount = lTankDifference;
            }
			
			if(_HeliumRewardDBVO != null)
			{
                // Uses the same end-game test as EndRewardSequence. Index 0 is the IslandHub clip
                // and index 1 the ScubaHub clip; on any other level no dialog VO plays.
                if (RewardSystem.mPlayEndGameScene || ProductData.GetPlayThroughCount() == 1)
				{
					Debug.Log("GOT THE TENTH TANK SO PLAY SPECIFIC VO");
                    if (RsResourceManager.pCurrentLevel == "IslandHub" && _HeliumRewardDBVO.Length > 0)
                    {
                        SnChannel.Play(_HeliumRewardDBVO[0], "VO_Pool", 0, true);
                    }
                    else if (RsResourceManager.pCurrentLevel == "ScubaHub" && _HeliumRewardDBVO.Length > 1)
                    {
                        SnChannel.Play(_HeliumRewardDBVO[1], "VO_Pool", 0, true);
                    }
				}
				else if (_HeliumRewardDBVO.Length > 0)
				{
                    // The seed is the time in hundredths of a second, so a time of 12.345 gives
                    // 1234. Range with int bounds excludes its upper bound, so any index from 0 to
                    // Length-1 can be chosen.
                    UnityEngine.Random.seed = (int)(Time.time * 100.0f);
                    SnChannel.Play(_HeliumRewardDBVO[UnityEngine.Random.Range(0, _HeliumRewardDBVO.Length)], "VO_Pool", 0, true);
				}
			}
		}
	}
    #endregion

    #region ClothHousingSequence
    /// <summary>
    /// Returns before setting the playing flag if the dialog is missing, so Update calls it again
    /// each frame while an unlock flag stays set. The avatar is paused here and set back to IDLE
    /// when the dialog is dismissed.
    /// </summary>
    private void PlayClothHousingRewardSequence()
	{       
        if (_ClothHousingRewardDB == null)
        {
            Debug.LogError("Cloth Housing reward DB Missing");
            return;
        }

        AvAvatar.pState = AvAvatarState.PAUSED;
		_ClothHousingRewardDB.SetActiveRecursively(true);

        UiRewardDB lRewardClothHousingDB = (UiRewardDB)_ClothHousingRewardDB.GetComponent("UiRewardDB");
        if (lRewardClothHousingDB != null)
        {
            lRewardClothHousingDB._ParentSequence = this;

            UiItem lAvtr = lRewardClothHousingDB.FindItem("RewardClothes");
            if (lAvtr == null)
            {
                Debug.LogError("Missing Reward icon for cloths");
            }
            else
            {
                lAvtr.SetVisibility(RewardSystem.mPlayAvatarPartUnlockSequence);
            }

            UiItem lHouse = lRewardClothHousingDB.FindItem("RewardMyHouse");
            if (lHouse == null)
            {
                Debug.LogError("Missing Reward icon for cloths");
            }
            else
            {
                lHouse.SetVisibility(RewardSystem.mPlayHousePartUnlockSequence);

                // When both icons are shown, the clothing icon moves left by its own on-screen
                // width and the house icon moves right by its own width, so they sit apart instead
                // of overlapping.
                if (RewardSystem.mPlayAvatarPartUnlockSequence && RewardSystem.mPlayHousePartUnlockSequence)
                {
                    lAvtr.SetPosition(lAvtr.GetPosition().x - lAvtr.GetRenderRectOnScreen().width, lAvtr.GetPosition().y);
                    lHouse.SetPosition(lHouse.GetPosition().x + lHouse.GetRenderRectOnScreen().width, lHouse.GetPosition().y);
                }
            }
        }

		if (_ClothHousingRewardDBVO != null && _ClothHousingRewardDBVO.Length > 0)
		{
            UnityEngine.Random.seed = (int)(Time.time * 100.0f);
            SnChannel.Play(_ClothHousingRewardDBVO[UnityEngine.Random.Range(0, _ClothHousingRewardDBVO.Length)], "VO_Pool", 0, true);
		}

        mbIsCHSequencePlaying = true;
	}
    #endregion

    #region GeneralCalls
	/// <summary>
	/// Ends only one sequence, checked in the order helium, clothing/house, intro. Its flag is
	/// cleared before the VO pool is stopped, because the stop raises STOP events. With the flags
	/// already cleared, OnSnEvent does not play the next intro line or touch the helium state.
	/// </summary>
	private void EndRewardSequence()
	{
		if (mbIsHTSequencePlaying)
		{
			// End NPC Engagement
			if (mHubNpcAvatar != null)
			{
				mHubNpcAvatar.EndEngagement();              
			}

			// Hide the RewardDB if playing
            _HeliumTankRewardDB.SetActiveRecursively(false);
			
			mbIsHTSequencePlaying = false;

            // End animations if playing
            foreach (UiAnim2D lAnim in mActiveTanks)
            {
                lAnim.Play("Complete");
            }
            // Each icon is reset to "Complete" so none stays stuck on "Empty" from flashing. The
            // list is then emptied for the next dialog.
            mActiveTanks.Clear();
		}
        else if (mbIsCHSequencePlaying)
        {
            _ClothHousingRewardDB.SetActiveRecursively(false);
            mbIsCHSequencePlaying = false;
        }
        else if (mbIsIntroSequencePlaying)
        {
            if (mHubNpcAvatar != null)
            {
                mHubNpcAvatar.EndEngagement();
            }

            mbIsIntroSequencePlaying = false;
            mbIsIntroSequencePlayed = true;
        }

        SnChannel.StopPool("VO_Pool");
		
		AvAvatar.pInputEnabled = true;

        Debug.Log("CALLING THE END SEQUENCE " + RewardSystem.mPlayEndGameScene + " - " + ProductData.GetPlayThroughCount());
        // On ScubaHub, the game loads IslandHub and leaves mPlayEndGameSequense set, so the end
        // game plays there. On any other level it plays right away.
        if (RewardSystem.mPlayEndGameScene || ProductData.GetPlayThroughCount() == 1)
        {
            if (RsResourceManager.pCurrentLevel == "ScubaHub")
            {
                RsResourceManager.LoadLevel("IslandHub");
                mPlayEndGameSequense.pValue = true;
            }
            else
            {
                PlayEndGameSequence();
            }
        }
	}

    /// <summary>
    /// If the end-game VO exists, the NPC talks while it plays and OnSnEvent calls EndGame when it
    /// finishes or stops. Without the clip, EndGame runs immediately.
    /// </summary>
    private void PlayEndGameSequence()
    {
        if (_NpcEndGameVO != null)
        {
            mHubNpcAvatar = (NPCAvatar)_HubNpc.GetComponent("NPCAvatar");
            if (mHubNpcAvatar != null)
            {
                mHubNpcAvatar.StartEngagement(true);
            }

            if (_HubNpc.animation == null)
            {
                Debug.LogError("NPC has no animation component");
            }
            else if (_HubNpc.animation[_NpcTalkAnimation] == null)
            {
                Debug.LogError("Npc Talk animation missing");
            }
            else
            {
                if (mHubNpcAvatar != null)
                {
                    mHubNpcAvatar.PlayAnim(_NpcTalkAnimation);
                }
                else
                {
                    _HubNpc.animation.Play(_NpcTalkAnimation);
                }
            }

            SnChannel.Play(_NpcEndGameVO, "VO_Pool", 0, true, gameObject);            
        }
        else
        {
            EndGame();
        }

        mbIsEndGameSequencePlaying = true;
    }

    /// <summary>
    /// Completes the playthrough, resets the reward system, and clears both end-game flags so the
    /// next hub load does not replay it. It then loads the outro level.
    /// </summary>
    public void EndGame()
    {
        if (mHubNpcAvatar != null)
        {
            mHubNpcAvatar.EndEngagement();
        }

        ProductData.CompletePlayThrough();
        RewardSystem.ResetRewardSystem();
        mbIsEndGameSequencePlaying = false;
        mPlayEndGameSequense.pValue = false;

        RsResourceManager.LoadLevel("AdvWii_Outro");
    }
    #endregion

    // Update is called once per frame
    public void Update ()
	{
		// When idle, Update picks at most one sequence per frame, in priority order: a pending end
		// game, the intro after AdvWii_Intro, the helium reward, then the clothing/house unlock.
		// It returns if none applies; otherwise the newly started sequence is also processed below
		// in the same frame.
		if (!IsSequencePlaying())
		{
            if (!WiiLoadingScreen.pActive)
            {
                if (mPlayEndGameSequense.pValue)
                {
                    PlayEndGameSequence();
                }
                else if (!mbIsIntroSequencePlayed && RsResourceManager.pLastLevel == "AdvWii_Intro")
                {
                    PlayRewardSequence(RewardSequenceID.RS_INTRO);
                }
                else if (RewardSystem.mPlayRewardSequence || ProductData.GetPlayThroughCount() == 1 || ProductData.GetHeliumSequence() == 1)
                {
                    // A stored helium marker of 1 is copied into RewardSystem.mPlayRewardSequence,
                    // the flag the helium dialog clears when dismissed.
                    if (ProductData.GetHeliumSequence() == 1)
                    {
                        RewardSystem.mPlayRewardSequence.pValue = true;
                        ProductData.SetHeliumSequence(true);
                    }
                    PlayRewardSequence(RewardSequenceID.RS_HELIUMTANK);
                }
                else if (RewardSystem.mPlayAvatarPartUnlockSequence || RewardSystem.mPlayHousePartUnlockSequence ||
                      ProductData.GetUnlockAvatarSequence() == 1 || ProductData.GetUnlockHouseSequence() == 1)
                {
                    // Each stored unlock marker is copied into its RewardSystem flag. The
                    // clothing/house dialog uses those flags to decide which icons to show.
                    if (ProductData.GetUnlockAvatarSequence() == 1)
                    {
                        RewardSystem.mPlayAvatarPartUnlockSequence.pValue = true;
                        ProductData.SetUnlockAvatarSequence(true);
                    }
                    if (ProductData.GetUnlockHouseSequence() == 1)
                    {
                        RewardSystem.mPlayHousePartUnlockSequence.pValue = true;
                        ProductData.SetUnlockHouseSequence(true);
                    }
                    PlayRewardSequence(RewardSequenceID.RS_CLOTHHOUSING);
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
		}

        // The NPCAvatar's Animation is used when that component exists. The dialog opens only
        // after both the tank animation and the reward VO are finished.
        if (mbIsHTSequencePlaying)
        {
            if (mbIsHTRAnimPlaying)
            {
                Animation lNpcAnimation = _HubNpc.animation;
                if (mHubNpcAvatar != null)
                {
                    lNpcAnimation = mHubNpcAvatar.animation;
                }

                if (IsAnimationEnded(lNpcAnimation[_NpcHeliumTankAnimation]))
                {
                    lNpcAnimation.Stop(_NpcHeliumTankAnimation);
                    mbIsHTRAnimPlaying = false;

                    if(_HeliumTankObject != null)
                    {
                        _HeliumTankObject.active = false;
                    }
                }
            }

            if (!mbIsHTRAnimPlaying && !mbIsRewardVOPlaying)
            {
                ShowHeliumTankDB();
            }
        }
        else if (mbIsIntroSequencePlaying || mbIsEndGameSequencePlaying)
        {
            Animation lNpcAnimation = _HubNpc.animation;
            if (mHubNpcAvatar != null)
            {
                lNpcAnimation = mHubNpcAvatar.animation;
            }

            if (IsAnimationEnded(lNpcAnimation[_NpcTalkAnimation]))
            {
                lNpcAnimation.Stop(_NpcTalkAnimation);
                if (mHubNpcAvatar != null && lNpcAnimation == mHubNpcAvatar.animation)
                {
                    mHubNpcAvatar.PlayAnim(_NpcTalkAnimation);
                }
                else
                {
                    _HubNpc.animation.Play(_NpcTalkAnimation);
                }
            }
        }
        else if (mbIsCHSequencePlaying)
        {
            // Pressing A returns the avatar to IDLE after the pause set when the dialog opened. It
            // also clears both unlock flags so Update does not reopen the dialog.
            WiiRemote lWii = WiiInput.GetControllerState(0);
            if (!WiiFrameUpdate.pIsGamePaused && UiInterface.mClickProcessedFrame != Time.frameCount)
            {
                if (Input.GetKeyUp("a") || lWii.GetButtonUp(WiiButton.kButtonA))
                {
                    AvAvatar.pState = AvAvatarState.IDLE;
                    UiInterface.MarkInputProcessed();
                    Input.ResetInputAxes();

                    RewardSystem.mPlayAvatarPartUnlockSequence.pValue = false;
                    RewardSystem.mPlayHousePartUnlockSequence.pValue = false;

                    EndRewardSequence();
                }
            }
        }
    }

    /// <summary>
    /// Treats an animation as ended once it is within one frame's delta of its end. With deltaTime
    /// 0.02, this is true when normalizedTime is above 0.98.
    /// </summary>
    private bool IsAnimationEnded(AnimationState anim)
    {
        return (anim.normalizedTime > (1.0f - Time.deltaTime));
    }

    /// <summary>
    /// Called when the VO is finished playing 
    /// </summary>
    /// <param name="sndEvent"></param>
	private void OnSnEvent(SnEvent sndEvent)
	{
		// STOP counts as well, so stopping the pool also reaches this handler.
		if(sndEvent.mType == SnEventType.END || sndEvent.mType == SnEventType.STOP)
		{
            // The end or stop of the helium VO lets Update open the dialog once the animation has
            // also finished.
            if (sndEvent.mClip == _HeliumRewardVO && mbIsHTSequencePlaying)
            {
                mbIsRewardVOPlaying = false;
            }
            else if (mbIsIntroSequencePlaying)
            {
                // Only the clip at the current index advances the intro, so events from other
                // clips cannot skip a line. With 3 clips, the end of clip 2 makes the index 3,
                // which is greater than 2, and the sequence ends.
                if (sndEvent.mClip == _NpcIntroDialogs[mCurrentIntroDialog])
                {
                    mCurrentIntroDialog++;

                    if (mCurrentIntroDialog > _NpcIntroDialogs.Length - 1)
                    {
                        EndRewardSequence();
                    }
                    else
                    {
                        SnChannel.Play(_NpcIntroDialogs[mCurrentIntroDialog], "VO_Pool", 0, true, gameObject);
                    }
                }
            }
            else if (sndEvent.mClip == _NpcEndGameVO)
            {
                // The end or stop of the end-game VO finishes the game and loads the outro.
                EndGame();
            }

		}
	}
    #region PublicInterface
    // Function is used to check if the reward sequence is currently playing
	public bool IsSequencePlaying()
	{
        // Update uses this to decide whether to start a sequence or to continue the one in
        // progress.
        return (mbIsHTSequencePlaying || mbIsCHSequencePlaying || mbIsIntroSequencePlaying || mbIsEndGameSequencePlaying);
	}

    /// <summary>
    /// Handle the button press for the reward dialog
    /// </summary>
    /// <param name="item"></param>
	public void OnProcessClick(UiItem item)
	{
        // Nothing happens while the game is paused, and items other than "OKBtn" are ignored. The
        // button ends whichever sequence is playing, in the same way an A press does.
        if (!WiiFrameUpdate.pIsGamePaused)
        {
            string itemStr = item.GetName();
            switch (itemStr)
            {
                case "OKBtn":
                    {
                        // The dialog has cleared the sequence's flags; the avatar is let go as A does.
                        if (mbIsCHSequencePlaying)
                        {
                            AvAvatar.pState = AvAvatarState.IDLE;
                        }
                        EndRewardSequence();
                    }
                    break;
            }
        }
	}
	#endregion
}
