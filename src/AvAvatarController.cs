using UnityEngine;

/// <summary>
/// Moves the player's avatar from the remote (the cross pad walks and turns it, a sideways tilt
/// turns it too) while AvAvatar.pState lets it, carries it along a spline for a slide, and plays
/// the animations that the "Animate" message asks for and those of its state: idle and walk from
/// the state data of the avatar's substate. An avatar that is not AvAvatar.pObject only animates.
/// Switched on, or after an attack, the player's avatar is IDLE.
/// </summary>
public class AvAvatarController : MonoBehaviour
{
	/// <summary>
	/// Tilt (in g) below which the remote counts as held level.
	/// </summary>
	private const float		TILT_DEAD_ZONE		= 0.3f;

	/// <summary>
	/// One entry a substate; the first is used for a substate that has none.
	/// </summary>
	public AvAvatarStateData[]	_StateData		= new AvAvatarStateData[] { new AvAvatarStateData() };
	/// <summary>
	/// Seconds standing idle, with no input, after which the avatar falls asleep.
	/// </summary>
	public float				_SleepTime		= 60f;

	private bool			mInvincible		= false;
	private float			mIdleTime		= 0f;
	private string			mStateAnim		= null;
	private Animation		mAnimation		= null;
	private Spline			mSpline			= null;
	private float			mSplineDist		= 0f;
	private float			mSpeed			= 1f;
	private bool			mSwitchedOff	= false;

	/// <summary>
	/// The state data of the avatar's substate.
	/// </summary>
	public AvAvatarStateData pCurrentStateData
	{
		get
		{
			foreach (AvAvatarStateData data in _StateData)
			{
				if (data._StateAnims._State == AvAvatar.pSubState)
				{
					return data;
				}
			}
			return (_StateData.Length > 0) ? _StateData[0] : null;
		}
	}

	/// <summary>
	/// While set, the games let hits pass the avatar.
	/// </summary>
	public bool pInvincible
	{
		get { return mInvincible; }
		set { mInvincible = value; }
	}

	public bool pIsSleeping
	{
		get { return mIdleTime >= _SleepTime; }
	}

	/// <summary>
	/// Units a second along the spline of a slide.
	/// </summary>
	public float Speed
	{
		get { return mSpeed; }
		set { mSpeed = value; }
	}

	/// <summary>
	/// The primary avatar of a level is the player's.
	/// </summary>
	void Awake()
	{
		AvAvatarProperties properties = (AvAvatarProperties)GetComponent(typeof(AvAvatarProperties));
		if (properties != null && properties._Primary)
		{
			AvAvatar.pObject = gameObject;
		}
	}

	void Start()
	{
		if (gameObject == AvAvatar.pObject)
		{
			AvAvatar.Init();
		}
	}

	/// <summary>
	/// Switched back on (a game switches it off at a round's end and on for the next), the player's
	/// avatar stands idle, so that it walks again. The avatar's object shown again keeps its state.
	/// </summary>
	void OnEnable()
	{
		if (mSwitchedOff && gameObject == AvAvatar.pObject)
		{
			AvAvatar.pState = AvAvatarState.IDLE;
		}
		mSwitchedOff = false;
	}

	void OnDisable()
	{
		mSwitchedOff = !enabled;
	}

	/// <summary>
	/// Slides the avatar from the start of the spline to its end; at the end the player has the
	/// avatar back.
	/// </summary>
	public void SetSpline(Spline inSpline)
	{
		mSpline = inSpline;
		mSplineDist = 0f;
	}

	void Update()
	{
		if (gameObject != AvAvatar.pObject)
		{
			return;
		}

		if (mSpline != null)
		{
			UpdateSlide();
			return;
		}

		AvAvatarState state = AvAvatar.pState;
		// An attack (the push game's kick) is one blow: the avatar stands idle after it.
		if (state == AvAvatarState.ATTACK)
		{
			state = AvAvatarState.IDLE;
			AvAvatar.pState = state;
		}
		if (state != AvAvatarState.IDLE && state != AvAvatarState.MOVING)
		{
			mIdleTime = 0f;
			mStateAnim = null;
			return;
		}

		float walk = 0f;
		float turn = 0f;
		if (AvAvatar.pInputEnabled)
		{
			WiiRemote remote = WiiInput.GetControllerState(0);
			if (remote.GetButton(WiiButton.UP)) walk += 1f;
			if (remote.GetButton(WiiButton.DOWN)) walk -= 1f;
			if (remote.GetButton(WiiButton.LEFT)) turn -= 1f;
			if (remote.GetButton(WiiButton.RIGHT)) turn += 1f;
			if (Mathf.Abs(remote.acceleration.x) > TILT_DEAD_ZONE)
			{
				turn += Mathf.Clamp(remote.acceleration.x, -1f, 1f);
			}
		}

		AvAvatarStateData data = pCurrentStateData;
		if (walk == 0f && turn == 0f)
		{
			mIdleTime += Time.deltaTime;
			AvAvatar.pState = AvAvatarState.IDLE;
			PlayStateAnim(data._StateAnims._Idle);
			return;
		}

		mIdleTime = 0f;
		AvAvatar.pState = AvAvatarState.MOVING;
		transform.Rotate(0f, turn * data._TurnSpeed * Time.deltaTime, 0f);
		Vector3 motion = transform.forward * (walk * data._WalkSpeed * Time.deltaTime);
		CharacterController character = (CharacterController)GetComponent(typeof(CharacterController));
		if (character != null)
		{
			character.Move(motion);
		}
		else
		{
			transform.position += motion;
		}
		PlayStateAnim(data._StateAnims._Walk);
	}

	private void UpdateSlide()
	{
		mSplineDist += mSpeed * Time.deltaTime;
		Vector3 p;
		Quaternion q;
		mSpline.GetPosQuatByDist(mSplineDist, out p, out q);
		transform.position = p;
		transform.rotation = q;
		if (mSplineDist >= mSpline.mLinearLength)
		{
			mSpline = null;
			if (AvAvatar.pAvatarCam != null)
			{
				CaAvatarCam avatarCam = (CaAvatarCam)AvAvatar.pAvatarCam.GetComponent(typeof(CaAvatarCam));
				avatarCam._IgnoreCollision = false;
			}
			AvAvatar.pState = AvAvatarState.IDLE;
			AvAvatar.pInputEnabled = true;
			AvAvatar.SetUIActive(true);
		}
	}

	/// <summary>
	/// Loops the state's animation unless it plays already.
	/// </summary>
	private void PlayStateAnim(string inAnimName)
	{
		if (string.IsNullOrEmpty(inAnimName) || inAnimName == mStateAnim)
		{
			return;
		}
		AvAvatarAnimation animation = new AvAvatarAnimation(inAnimName);
		animation.mWrapMode = WrapMode.Loop;
		Animate(animation);
	}

	/// <summary>
	/// Plays the animation on the avatar's Animation (on its own object or a child such as Legs).
	/// </summary>
	void Animate(AvAvatarAnimation inAnimation)
	{
		if (mAnimation == null)
		{
			mAnimation = (Animation)GetComponentInChildren(typeof(Animation));
		}
		if (mAnimation == null || mAnimation[inAnimation.mName] == null)
		{
			Debug.LogWarning(name + " has no animation " + inAnimation.mName);
			return;
		}

		if (inAnimation.mFadeLength > 0f)
		{
			mAnimation.CrossFade(inAnimation.mName, inAnimation.mFadeLength);
		}
		else
		{
			mAnimation.Play(inAnimation.mName);
		}

		AnimationState state = mAnimation[inAnimation.mName];
		if (inAnimation.mWrapMode != WrapMode.Default)
		{
			state.wrapMode = inAnimation.mWrapMode;
		}
		state.speed = inAnimation.mSpeed;
		state.time = inAnimation.mStartTime;
		mStateAnim = inAnimation.mName;
	}
}
