using UnityEngine;

/// <summary>
/// CaAvatarCam
/// This is the behavior component that drives avatar camera.
/// Should be added to /Camera/AvatarCamera (starting point is c_avatarcam)
/// Drag objects in the inspector to define avatar properties.
/// </summary>
public partial class CaAvatarCam : MonoBehaviour
{
	public Transform	_Avatar;		// Transform of avatar to follow and rotate around
	public Vector3		_Offset;		// Offset to camera
	public float		_Buffer;		// Distance from avatar to start moving towards target
	public float		_FocusHeight;	// Offset of avatar to look at
	public float		_Speed;			// Speed used to damp "bounce" back to object
	
	// When the avatar is in the air the camera uses a secondary focus height and speed
	// so it stays in a good position.  When there is no airtime we go back to normal mode.
	
	public float _SecondarySpeed = 1.0f;
	/// <summary>
	/// Also sets the clamp range for the airborne look point: at most twice this value above or
	/// below the avatar.
	/// </summary>
	public float _SecondaryFocusHeight;
	
	/// <summary>
	/// Working speed. SetSpeed overrides it and ResetSpeed restores _Speed.
	/// </summary>
	private float mSpeed;
	/// <summary>
	/// Keeps last frame's look point so its height can be smoothed over frames.
	/// </summary>
	private Vector3 mTarget;
	public bool _IgnoreCollision;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		mSpeed = _Speed;
		// Prefers the registered avatar and falls back to a scene object named PfAvatar. The
		// camera registers itself only when one is found.
		if (AvAvatar.pObject != null)
		{
			_Avatar = AvAvatar.pObject.transform;
			AvAvatar.pAvatarCam = gameObject;
		}
		else
		{
			GameObject avObj = GameObject.Find("PfAvatar");
			if (avObj != null)
			{
				_Avatar = avObj.transform;
				AvAvatar.pAvatarCam = gameObject;
			}
		}
		// Snaps into place and seeds mTarget, so the first LateUpdate does not sweep in from the
		// camera's scene placement.
		ResetCamera();
	}

	/// <summary>
	/// Lates the update.
	/// </summary>
	void LateUpdate ()
	{
		// Runs after Update, so it uses the avatar's position for this frame.
		if(_Avatar!=null)
		{
			// Get the character controller, if any
			CharacterController avatarController = (CharacterController)_Avatar.GetComponent(typeof(CharacterController));
			
			Vector3 Focus = _Avatar.position + new Vector3( 0, _FocusHeight , 0);
			if(avatarController!=null)
			{
				// A controller overrides _FocusHeight: height 2 puts the collision focus 1 unit
				// above the pivot.
				Focus = _Avatar.position + new Vector3( 0, avatarController.height/2 , 0);
			}
		
			// Camera will be _Offset OUT from the avatar FROM 
			// the avatar's own perspective. If you do something like Vector3(0,0,-1) this 
			// will send the camera to the "rear" of the avatar. Smooth following from
			// target.position to a new Position. This requires a ray cast check to see
			// if there is anything blocking our view (like walls)
			
			Vector3 NewPos = _Avatar.position + _Avatar.TransformDirection( _Offset );
			// Pull the goal in front of any blocking geometry before measuring how far the camera
			// must move.
			CollisionCheck( Focus , ref NewPos);
			
			// Move our camera if it is far enough away
			Vector3 displacement = NewPos - transform.position;
			// Dead zone: within _Buffer the camera holds still, which stops small jitter.
			if (displacement.magnitude > _Buffer)
			{
				// Vector3.Slerp clamps t to 0..1; at deltaTime 0.02 and speed 5 the camera covers
				// 10% of the gap per frame.
				Vector3 NewPosition = Vector3.Slerp( transform.position , NewPos , Time.deltaTime * mSpeed);
				// Checked again because an interpolated point can sit behind geometry even when
				// the goal does not.
				CollisionCheck( Focus , ref NewPosition);
				transform.position = NewPosition;
			}
			
			// Always LookAt the _Avatar's LookAt point, or slightly above
			
			Vector3 Target;
			float smooth;
			// In these states the camera uses the secondary height and speed.
			if(AvAvatar.pState == AvAvatarState.FALLING ||
				AvAvatar.pState == AvAvatarState.GLIDING ||
				AvAvatar.pState == AvAvatarState.RIDING_REAR ||
				AvAvatar.pState == AvAvatarState.STARTING_SLIDE ||
				AvAvatar.pState == AvAvatarState.SLIDING )
			{
				// camera height in the air
				Target = _Avatar.position + new Vector3( 0 , _SecondaryFocusHeight , 0 );
				// camera smoother in the air
				smooth = _SecondarySpeed;
				// clamp the target height around the avatar.
				if(Mathf.Abs(Target.y - _Avatar.position.y)>(_SecondaryFocusHeight * 2))
				{
					if(Target.y > _Avatar.position.y)
					{	Target.y = _Avatar.position.y + (_SecondaryFocusHeight * 2);}
		 			else
					{	Target.y = _Avatar.position.y - (_SecondaryFocusHeight * 2);}
				}
			}
			else
			{
				Target = _Avatar.position + new Vector3( 0 , _FocusHeight , 0);
				smooth = mSpeed;
				if(Mathf.Abs(Target.y - _Avatar.position.y)>(_FocusHeight * 2))
				{
					if(Target.y > _Avatar.position.y)
					{	Target.y = _Avatar.position.y + (_FocusHeight * 2);}
					else
					{	Target.y = _Avatar.position.y - (_FocusHeight * 2);}
				}
			}
			
			// Smooth transition to gaze at target point (smooth the height)
			Target.y = Mathf.Lerp( mTarget.y , Target.y , Time.deltaTime * smooth);
			
			// save temp variable (inefficient) to mTarget then lookAt it.
			mTarget = Target;		
			// Only the height is smoothed; x and z follow the avatar at once. mTarget keeps the
			// smoothed height for the next frame.
			transform.LookAt(mTarget);
			
		}
	}

	/// <summary>
	/// Sets the speed.
	/// </summary>
	/// <param name="speed">Speed.</param>
	void SetSpeed(int speed)
	{
		// The int parameter means SetSpeed cannot set fractional speeds.
		mSpeed = speed;
	}

	/// <summary>
	/// Resets the speed.
	/// </summary>
	void ResetSpeed()
	{
		mSpeed = _Speed;
	}

	/// <summary>
	/// Resets the camera.
	/// Call if the avatar is moved to destination by a method that doesn't trigger and update.
	/// </summary>
	public void ResetCamera()
	{
		
		// Does nothing until an avatar transform is known.
		if(_Avatar!=null)
		{
		// Get the character controller, if any
		CharacterController avatarController = (CharacterController)_Avatar.GetComponent(typeof(CharacterController));
		
		Vector3 Focus = _Avatar.position + new Vector3( 0, _FocusHeight , 0);
		if(avatarController!=null)
		{
			Focus = _Avatar.position + new Vector3( 0, avatarController.height/2 , 0);
		}
	
		// Camera will be _Offset OUT from the avatar FROM 
		// the avatar's own perspective. If you do something like Vector3(0,0,-1) this 
		// will send the camera to the "rear" of the avatar. Smooth following from
		// target.position to a new Position. This requires a ray cast check to see
		// if there is anything blocking our view (like walls)
		
		Vector3 NewPos = _Avatar.position + _Avatar.TransformDirection( _Offset );
		CollisionCheck( Focus , ref NewPos);
		
		// Move our camera to newPos with no checks
		transform.position = NewPos;
		
	
		// Always LookAt the _Avatar's LookAt point, or slightly above
		
		mTarget = _Avatar.position + new Vector3( 0 , _FocusHeight , 0 );		
		// Sets position and look point with no buffer or smoothing. Later frames smooth from this
		// mTarget.
		transform.LookAt(mTarget);
			
		}
	}
}
