using UnityEngine;

/// <summary>
/// An enemy of the roller games. It stands idle until SetWalkSpeed gives it a speed; then it chases
/// _Target when that comes within _AlertRange and walks back to where it stood when it is out of
/// range. A contact with _Target sends it OnEnemyCollide with this object. TakeHit stuns it for
/// _StunTime, or knocks it out (hidden) once its health is gone; Revive brings it back.
/// </summary>
public class EnEnemy : MonoBehaviour
{
	/// <summary>
	/// What every enemy goes for; null while the game is paused.
	/// </summary>
	public static GameObject	_Target;
	
	public EnStateSettings		_StateSettings	= new EnStateSettings();
	/// <summary>
	/// The push a touched target gets, in this enemy's frame while it attacks.
	/// </summary>
	public Vector3				_AttackForce	= new Vector3(0f, 2f, 8f);
	public float				_AlertRange		= 8f;
	public float				_StunTime		= 3f;
	public int					_MaxHealth		= 1;
	
	private EnEnemyState		mState			= EnEnemyState.IDLE;
	private float				mWalkSpeed		= 0f;
	private int					mHealth;
	private float				mStunTimer		= 0f;
	private Vector3				mHome;
	
	/// <summary>
	/// Setting a new state plays its animation.
	/// </summary>
	public EnEnemyState pState
	{
		get { return mState; }
		set
		{
			if (mState == value)
			{
				return;
			}
			mState = value;
			EnStateAnim anim = null;
			if (mState == EnEnemyState.IDLE)
			{
				anim = _StateSettings._Idle;
			}
			else if (mState == EnEnemyState.ATTACK || mState == EnEnemyState.RETURN)
			{
				anim = _StateSettings._Walk;
			}
			else if (mState == EnEnemyState.STUNNED)
			{
				anim = _StateSettings._Stunned;
			}
			if (anim != null && anim._Anim.Length > 0)
			{
				PlayAnim(anim._Anim, 0f, 0f, WrapMode.Loop, 1f);
			}
		}
	}
	
	void Awake()
	{
		mHome = transform.position;
		mHealth = _MaxHealth;
	}
	
	void Update()
	{
		if (mState == EnEnemyState.DEATH)
		{
			return;
		}
		
		float toTarget = (_Target != null) ? (_Target.transform.position - transform.position).magnitude : float.MaxValue;
		if (mState == EnEnemyState.STUNNED)
		{
			mStunTimer -= Time.deltaTime;
			if (mStunTimer <= 0f)
			{
				pState = EnEnemyState.IDLE;
			}
		}
		else if (mWalkSpeed > 0f && toTarget <= _AlertRange)
		{
			pState = EnEnemyState.ATTACK;
			WalkTo(_Target.transform.position);
		}
		else if (mWalkSpeed > 0f && (mHome - transform.position).magnitude > 0.1f)
		{
			pState = EnEnemyState.RETURN;
			WalkTo(mHome);
		}
		else
		{
			pState = EnEnemyState.IDLE;
		}
	}
	
	/// <summary>
	/// A contact with the target hits it, once a contact; none while the game is paused (no target)
	/// or once knocked out.
	/// </summary>
	void OnCollisionEnter(Collision inCollision)
	{
		if (_Target != null && inCollision.gameObject == _Target && mState != EnEnemyState.DEATH)
		{
			_Target.SendMessage("OnEnemyCollide", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void WalkTo(Vector3 inPos)
	{
		Vector3 delta = inPos - transform.position;
		delta.y = 0f;
		float step = mWalkSpeed * Time.deltaTime;
		if (delta.magnitude <= step)
		{
			transform.position += delta;
		}
		else
		{
			transform.rotation = Quaternion.LookRotation(delta);
			transform.position += delta.normalized * step;
		}
	}
	
	/// <summary>
	/// Units a second it walks at; 0 keeps it standing.
	/// </summary>
	public void SetWalkSpeed(float inSpeed)
	{
		mWalkSpeed = inSpeed;
	}
	
	/// <summary>
	/// Plays the animation from inStart seconds in, with that wrap mode and speed. inLength is the
	/// span inStart was chosen within.
	/// </summary>
	public void PlayAnim(string inAnim, float inStart, float inLength, WrapMode inMode, float inSpeed)
	{
		if (animation == null)
		{
			return;
		}
		AnimationState state = animation[inAnim];
		if (state == null)
		{
			Debug.LogError(name + " has no animation " + inAnim);
			return;
		}
		state.time = inStart;
		state.wrapMode = inMode;
		state.speed = inSpeed;
		animation.Play(inAnim);
	}
	
	/// <summary>
	/// Takes that much health: the enemy is stunned, or knocked out and hidden when none is left.
	/// </summary>
	public void TakeHit(int inDamage)
	{
		mHealth -= inDamage;
		if (mHealth <= 0)
		{
			pState = EnEnemyState.DEATH;
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			mStunTimer = _StunTime;
			pState = EnEnemyState.STUNNED;
		}
	}
	
	/// <summary>
	/// Back to full health, standing where it is.
	/// </summary>
	public void Revive()
	{
		mHealth = _MaxHealth;
		mStunTimer = 0f;
		mState = EnEnemyState.IDLE;
	}
}
