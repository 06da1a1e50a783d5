/*
 * Drives the rolling ball. FixedUpdate turns keyboard, Wii remote or mouse input into torque along
 * axes taken from the camera's flattened forward direction, and adds a jump impulse. Ground
 * contact is found in OnCollisionStay, cleared each LateUpdate, and turned into mIsBallOnGround by
 * Update with a short grace period after leaving the ground. Start caches the physics settings
 * that pads change, and ResetPhysicsParameters restores them.
 */
using UnityEngine;

public class RollerSquashBall : MonoBehaviour
{
	/// <summary>
	/// Seconds the ball still counts as grounded after losing contact.
	/// </summary>
	private const float TIME_ALLOWED_IN_AIR = 0.2f;
	
	public bool _AllowInAirControl = false;
	public float _BallTorqueImpulseMagnitude = 0.0f;
	public float _BallMouseTorqueImpulseModifier = 2.0f;
	public float _BallJumpImpulse = 60;
	public Vector2 _WiiMoteDeadZone = new Vector2(0.0f, 0.0f);
	public Vector2 _WiiMoteMaxTilt = new Vector2(0.0f, 0.0f);

	public RollerSquash mRollerSquash;

	/// <summary>
	/// -1 means no leave time is pending.
	/// </summary>
	float mLeftGroundTime = 0.0f;
	bool mbPreviousFrameContact = false;
	bool mbContact = false;
	float mDefaultBallTorqueImpulseMagnitude = 0.0f;
	PhysicMaterial mDefaultPhysicsMaterial = null;
	float mDefaultStaticFriction = 0.0f;
	float mDefaultDynamicFriction = 0.0f;
	PhysicMaterialCombine mDefaultFrictionCombine = PhysicMaterialCombine.Average;
	float mDefaultDrag = 0.0f;
	float mDefaultAngularDrag = 0.0f;
	protected Vector3 mAvatarOffset;
	bool mAvatarInitialized = false;
	bool mIsBallOnGround = false;

	/// <summary>
	/// Captures the defaults before any pad alters them; ResetPhysicsParameters relies on these
	/// values.
	/// </summary>
	public void Start()
	{
		mDefaultBallTorqueImpulseMagnitude = _BallTorqueImpulseMagnitude;
		mDefaultPhysicsMaterial = rigidbody.collider.material;
		mDefaultStaticFriction = rigidbody.collider.material.staticFriction;
		mDefaultDynamicFriction = rigidbody.collider.material.dynamicFriction;
		mDefaultFrictionCombine = rigidbody.collider.material.frictionCombine;
		mDefaultDrag = rigidbody.drag;
		mDefaultAngularDrag = rigidbody.angularDrag;
	}

	/// <summary>
	/// Parents the avatar to the ball and turns off its collisions and controller so it rides
	/// along; FixedUpdate re-pins it at mAvatarOffset every step.
	/// </summary>
	public virtual void AttachAvatar()
	{
		AvAvatar.pObject.transform.parent = transform;
		AvAvatar.pObject.transform.localPosition = mAvatarOffset;
		
		CharacterController _CharCon = (CharacterController)AvAvatar.pObject.GetComponent(typeof(CharacterController));
		_CharCon.detectCollisions = false;
		AvAvatarController controller = (AvAvatarController)AvAvatar.pObject.GetComponent("AvAvatarController");
		controller.enabled = false;
		AvAvatar.pState = AvAvatarState.IDLE;
		
		// initial animation
		AvAvatar.PlayAnim("RollerballIdle",WrapMode.Loop);
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		if (mRollerSquash._Paused)
		{
			return;
		}

		rigidbody.WakeUp();

		// Contact lost since the last frame starts the grace timer.
		if (mbPreviousFrameContact
			&& mbContact == false)
		{
			mLeftGroundTime = Time.time;
		}

		// After more than 0.2 s with no new contact the ball is airborne; for example, leaving at
		// 3.0 s, it stays grounded until Update runs past 3.2 s.
		if (mLeftGroundTime != -1.0f
			&& (Time.time - mLeftGroundTime) > TIME_ALLOWED_IN_AIR)
		{
			mIsBallOnGround = false;
			mLeftGroundTime = -1.0f;
		}
	}
	
	public void OnCollisionStay(Collision collision)
	{
		for (int i = 0; i < collision.contacts.Length; ++i)
		{
			// Check if on the ground
			Vector3 direction = (collision.contacts[i].point - transform.position);
			Debug.DrawRay(transform.position, direction, Color.white);
			direction = direction.normalized;

			// A dot above 0.5 means the contact lies within 60 degrees of straight down from the
			// centre, so walls and ceilings do not count as ground.
			float dot = Vector3.Dot(direction, -Vector3.up);

			if (dot > 0.5f)
			{
				mbContact = true;
				mIsBallOnGround = true;
				mLeftGroundTime = -1.0f;
				break;
			}
		}
	}

	public void LateUpdate()
	{
		// Clearing here lets the next physics step set mbContact afresh, so Update sees only the
		// current frame's contacts.
		mbPreviousFrameContact = mbContact;
		mbContact = false;
	}

	public void OnTriggerEnter(Collider inCollider)
	{
		if (inCollider.name == "PfMarker_Respawn")
		{
			mRollerSquash.mLastRespawn = inCollider.gameObject.transform;
		}
	}

	// FixedUpdate is the only safe way to update rigidbodies
	public virtual void FixedUpdate()
	{
		AvAvatar.pObject.transform.localPosition = mAvatarOffset;
		
		Vector3 ballTorqueImpulseVector = new Vector3();
		Vector3 cameraMotionVector = mRollerSquash.mCamera.transform.forward;
		// Removes the vertical part of the camera's forward and normalizes it, so torque stays
		// horizontal however the camera pitches.
		float camToPlayDotProd = Vector3.Dot(Vector3.up, mRollerSquash.mCamera.transform.forward);
		cameraMotionVector -= (camToPlayDotProd * Vector3.up);
		cameraMotionVector = cameraMotionVector.normalized;

		Vector3 signToStickTilt = new Vector3(0.0f, 0.0f, 0.0f);
		// Horizontal axis at right angles to the flattened camera forward; torque about it rolls
		// the ball toward or away from the camera's view, while torque about cameraMotionVector
		// rolls it sideways.
		signToStickTilt = Vector3.Cross(Vector3.up, cameraMotionVector);
		WiiRemote remoteState = WiiInput.GetControllerState(0);
		// In the editor, keyboard axes stand in when the remote reports an error.
		if(Application.isEditor && remoteState.error!=WiiErrorStatus.WPAD_ESUCCESS)
		{
			ballTorqueImpulseVector += Input.GetAxis("Vertical") * signToStickTilt;
			ballTorqueImpulseVector -= Input.GetAxis("Horizontal") * cameraMotionVector;
		}
		else
		{
			float wiiMoteForward = Mathf.Abs(remoteState.acceleration.x);

			// Tilt inside the dead zone is ignored, tilt up to _WiiMoteMaxTilt scales
			// proportionally, and tilt beyond it is clamped to plus or minus 1; with a max of 0.5,
			// 0.25 gives 0.5 and 0.8 gives 1.
			if (_WiiMoteDeadZone.x < wiiMoteForward
				&& wiiMoteForward <= _WiiMoteMaxTilt.x)
			{
				ballTorqueImpulseVector -= remoteState.acceleration.x / _WiiMoteMaxTilt.x * signToStickTilt;
			}
			else if (wiiMoteForward > _WiiMoteMaxTilt.x)
			{
				ballTorqueImpulseVector -= remoteState.acceleration.x / wiiMoteForward * signToStickTilt;
			}

			float wiiMoteStrafe = Mathf.Abs(remoteState.verticalOrientation.y);

			if (_WiiMoteDeadZone.y < wiiMoteStrafe
				&& wiiMoteStrafe <= _WiiMoteMaxTilt.y)
			{
				ballTorqueImpulseVector -= remoteState.verticalOrientation.y / _WiiMoteMaxTilt.y * cameraMotionVector;
			}
			else if (wiiMoteStrafe > _WiiMoteMaxTilt.y)
			{
				ballTorqueImpulseVector -= remoteState.verticalOrientation.y / wiiMoteStrafe * cameraMotionVector;
			}
		}

		// Holding the middle button hides the cursor and replaces every other input with mouse
		// motion.
		if (Input.GetMouseButton(2))
		{
			Screen.showCursor = false;
			ballTorqueImpulseVector = Vector3.zero;
			ballTorqueImpulseVector += signToStickTilt * Input.GetAxis("Mouse Y") * _BallMouseTorqueImpulseModifier;
			ballTorqueImpulseVector -= cameraMotionVector * Input.GetAxis("Mouse X") * _BallMouseTorqueImpulseModifier;
		}
		else
		{
			Screen.showCursor = true;
		}
		
		// Torque is applied only on the ground unless _AllowInAirControl is set.
		if (mIsBallOnGround
			|| _AllowInAirControl)
		{
			rigidbody.AddTorque(_BallTorqueImpulseMagnitude * ballTorqueImpulseVector, ForceMode.Acceleration);
		}
		
		if (Input.GetKey(KeyCode.Space) && mIsBallOnGround)
		{
			rigidbody.AddForce(_BallJumpImpulse * Vector3.up, ForceMode.VelocityChange);
			mIsBallOnGround = false;
		}
	}
	
	public void ResetPhysicsParameters()
	{
		_BallTorqueImpulseMagnitude = mDefaultBallTorqueImpulseMagnitude;
		rigidbody.collider.material = mDefaultPhysicsMaterial;
		rigidbody.collider.material.staticFriction = mDefaultStaticFriction;
		rigidbody.collider.material.dynamicFriction = mDefaultDynamicFriction;
		rigidbody.collider.material.frictionCombine = mDefaultFrictionCombine;
		rigidbody.drag = mDefaultDrag;
		rigidbody.angularDrag = mDefaultAngularDrag;
	}

	public virtual void Respawn()
	{
		ResetPhysicsParameters();
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
}
