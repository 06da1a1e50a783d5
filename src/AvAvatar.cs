using UnityEngine;

/// <summary>
/// The player's avatar: its object (the level's PfAvatar, or one made from the PfAvatar prefab of
/// Resources when the level has none), its state and substate, whether the player steers it, its
/// toolbar, the camera that follows it and the marker the next level puts it at.
/// </summary>
public static class AvAvatar
{
	public const string			PREFAB_NAME			= "PfAvatar";

	private static GameObject		mObject			= null;
	private static GameObject		mToolbar		= null;
	private static GameObject		mAvatarCam		= null;
	private static AvAvatarState	mState			= AvAvatarState.IDLE;
	private static AvAvatarSubState	mSubState		= AvAvatarSubState.NORMAL;
	private static bool				mInputEnabled	= true;
	private static string			mStartLocation	= null;

	public static GameObject pObject
	{
		get { return mObject; }
		set { mObject = value; }
	}

	/// <summary>
	/// The avatar's HUD, which the screens hide and show with it.
	/// </summary>
	public static GameObject pToolbar
	{
		get { return mToolbar; }
		set { mToolbar = value; }
	}

	public static GameObject pAvatarCam
	{
		get { return mAvatarCam; }
		set { mAvatarCam = value; }
	}

	/// <summary>
	/// The controller moves the avatar only while this is IDLE or MOVING.
	/// </summary>
	public static AvAvatarState pState
	{
		get { return mState; }
		set { mState = value; }
	}

	/// <summary>
	/// Picks the controller's state data (speeds and animations) for the avatar's surroundings.
	/// </summary>
	public static AvAvatarSubState pSubState
	{
		get { return mSubState; }
		set { mSubState = value; }
	}

	/// <summary>
	/// Whether the remote steers the avatar.
	/// </summary>
	public static bool pInputEnabled
	{
		get { return mInputEnabled; }
		set { mInputEnabled = value; }
	}

	/// <summary>
	/// The name of the marker that Init puts the avatar at in the next level; it is used once.
	/// </summary>
	public static string pStartLocation
	{
		get { return mStartLocation; }
		set { mStartLocation = value; }
	}

	/// <summary>
	/// Sets up the avatar for the level: the one already known, else the level's PfAvatar, else a
	/// new one from the PfAvatar prefab, dressed from the saved record; then it goes to the start
	/// marker, if one is named.
	/// </summary>
	public static void Init()
	{
		if (mObject == null)
		{
			mObject = GameObject.Find(PREFAB_NAME);
		}

		if (mObject == null)
		{
			Object prefab = Resources.Load(PREFAB_NAME);
			if (prefab == null)
			{
				Debug.LogError("No avatar prefab " + PREFAB_NAME);
				return;
			}
			mObject = (GameObject)Object.Instantiate(prefab);
			mObject.name = PREFAB_NAME;
		}

		AvatarData.Init();
		AvatarData.ApplyCurrent(mObject);

		if (!string.IsNullOrEmpty(mStartLocation))
		{
			GameObject marker = GameObject.Find(mStartLocation);
			if (marker != null)
			{
				SetPosition(marker.transform);
			}
			else
			{
				Debug.LogWarning("Avatar start marker " + mStartLocation + " is not in this level");
			}
			mStartLocation = null;
		}
	}

	/// <summary>
	/// Shows or hides the avatar with its toolbar; a hidden avatar takes no input.
	/// </summary>
	public static void SetActive(bool inActive)
	{
		if (mObject != null)
		{
			mObject.SetActiveRecursively(inActive);
		}
		mInputEnabled = inActive;
		SetUIActive(inActive);
	}

	/// <summary>
	/// Shows or hides the avatar's toolbar.
	/// </summary>
	public static void SetUIActive(bool inActive)
	{
		if (mToolbar != null)
		{
			mToolbar.active = inActive;
		}
	}

	public static Vector3 GetPosition()
	{
		return mObject.transform.position;
	}

	public static void SetPosition(Vector3 inPosition)
	{
		if (mObject != null)
		{
			mObject.transform.position = inPosition;
		}
	}

	/// <summary>
	/// Puts the avatar at the marker, facing the way it faces.
	/// </summary>
	public static void SetPosition(Transform inMarker)
	{
		if (mObject != null)
		{
			mObject.transform.position = inMarker.position;
			mObject.transform.rotation = inMarker.rotation;
		}
	}

	/// <summary>
	/// Moves the avatar there at once, standing idle.
	/// </summary>
	public static void TeleportTo(Vector3 inPosition)
	{
		SetPosition(inPosition);
		mState = AvAvatarState.IDLE;
	}

	/// <summary>
	/// Puts the avatar in front of the NPC, facing it, with the teleport effect if asked. False
	/// when there is no avatar or the NPC is not in the world (off screen).
	/// </summary>
	public static bool TeleportToNPC(GameObject inNPC, bool inWithEffect)
	{
		if (mObject == null || inNPC == null || inNPC.transform.position.y == NPCManager.NPC_OUT_OF_VIEW_OFFSET_Y)
		{
			return false;
		}

		Vector3 pos = inNPC.transform.position + inNPC.transform.forward * NPCManager.NPC_START_BUFFER_DISTANCE;
		TeleportTo(pos);
		Vector3 lookAt = inNPC.transform.position;
		lookAt.y = pos.y;
		mObject.transform.LookAt(lookAt);
		if (inWithEffect)
		{
			TeleportFx.PlayAt(pos);
		}
		return true;
	}

	public static void PlayAnim(string inAnimName, WrapMode inWrapMode)
	{
		AvAvatarAnimation animation = new AvAvatarAnimation(inAnimName);
		animation.mWrapMode = inWrapMode;
		Animate(animation);
	}

	public static void PlayAnim(string inAnimName, float inFadeLength, float inStartTime, WrapMode inWrapMode, float inSpeed)
	{
		AvAvatarAnimation animation = new AvAvatarAnimation(inAnimName);
		animation.mFadeLength = inFadeLength;
		animation.mStartTime = inStartTime;
		animation.mWrapMode = inWrapMode;
		animation.mSpeed = inSpeed;
		Animate(animation);
	}

	private static void Animate(AvAvatarAnimation inAnimation)
	{
		if (mObject != null)
		{
			mObject.BroadcastMessage("Animate", inAnimation, SendMessageOptions.DontRequireReceiver);
		}
	}
}
