/*
 * Adds a timed invincibility state to the roller-squash ball. Setting pInvincible starts one of
 * two timers: a squash-mode timer of _SquashTime with the spark effect, or a normal timer of
 * _InvincibleTime with renderer flashing. Update counts the timer down, gives a one-time warning
 * sound and flashing near the end of squash mode, speeds up the flashing late, and clears the
 * state once it passes zero. Enemy contact goes from OnEnemyCollide to RBTakeHit, which sets a
 * rebound velocity, takes one health point from the HUD and makes the ball invincible. In squash
 * mode the enemy is hit back as well.
 */
using UnityEngine;

public class BtRollerSquashBall : RollerSquashBall 
{
	public float _InvincibleTime = 5.0f;
	[System.NonSerialized]
	public bool mSquashMode = false;
	public float _SquashTime = 8.0f;
	/// <summary>
	/// Seconds left on the timer below which the warning sound plays once and flashing starts.
	/// </summary>
	public float _WarningTimeToSquashOver = 4.0f;
	public float _RestThreshold = 0.1f;
	public AudioClip _WarningSfxToSquashOver;

	private bool mInvincible = false;
	private float mInvincibleTime = 0.0f;
	private float mFlashingTimer = 0.0f;
	private float mFlashingInterval = 0.0f;
	SnChannel mSnChannel = null;
	[System.NonSerialized]
	public bool mIsWarningSfxPlayed = false; 
	
	public bool pInvincible
	{ 
		get
		{ 
			return mInvincible;
		}
		set
		{  
			// The value is stored before branching. Turning invincibility off also ends squash
			// mode, through StopSqashSparkEffect.
			mInvincible = value;
			if(mInvincible)
			{
				if(mSquashMode)
				{
					mInvincibleTime = _SquashTime;
					// Only squash mode re-arms the warning, so the normal timer after a hit stays
					// silent.
					mIsWarningSfxPlayed = false;
					StartSquashSparkEffect();
				}
				else
				{
					mInvincibleTime = _InvincibleTime;
					StartFlashing(0.1f);
				}
			}
			else
			{
				StopFlashing();
				StopSqashSparkEffect();
			}
		}
	}

	public void StartSquashSparkEffect()
	{
		GameObject sparkObject = GameObject.Find("PfPrtRollerSquashSpark");
		if(sparkObject!=null)
		{
			// Stopping the effect later only halts emission. The renderer enabled here stays on.
			sparkObject.renderer.enabled = true;
			sparkObject.particleEmitter.emit = true;
		}
	}

	public void StopSqashSparkEffect()
	{
		GameObject sparkObject = GameObject.Find("PfPrtRollerSquashSpark");
		if(sparkObject!=null)
		{
			sparkObject.particleEmitter.emit = false;
		}
		mSquashMode = false;
	}

	public void StopFlashing()
	{
		// A zero timer stops Update from toggling. All child renderers are switched back on, so a
		// ball caught halfway through a flash is not left hidden.
		mFlashingTimer = 0;
		
		Component[] renderers;
		renderers = GetComponentsInChildren(typeof(Renderer));
		foreach(Component i in renderers)
		{
			Renderer blendedRenderer = (Renderer) i;
			blendedRenderer.enabled = true;
		}
	}

	public void SetFlashInterval(float interval)
	{
		// Changes only the period used after the next toggle; the running countdown is not
		// restarted.
		mFlashingInterval = interval;
	}
	public void StartFlashing(float interval)
	{
		// Update toggles the renderers each time this timer falls to zero, then reloads the timer
		// from the interval.
		mFlashingTimer = interval;
		mFlashingInterval = interval;
	}

	public void RBTakeHit(Vector3 force, Transform t, EnEnemy iEnEnemy)
	{
		if(!mInvincible)
		{
		    // Marking the warning as played keeps a normal hit from sounding the squash warning.
		    // The pInvincible setter clears it again only when squash mode is on.
		    mIsWarningSfxPlayed = true;
			// A stunned enemy that lands a hit is put back to IDLE.
			if(iEnEnemy!=null && iEnEnemy.pState == EnEnemyState.STUNNED)
			{
			   iEnEnemy.pState = EnEnemyState.IDLE;
			}

			pInvincible = true;
			Vector3 velocity = rigidbody.velocity;
			
            // We do not need to add enemy velocity any more, since it is not 
	        // taken into consideration in collision 
            if (transform.InverseTransformDirection(velocity).z < 0)
            {	
	            force.x = force.x * -1;
               force.z = force.z * -1;
            }

			// With an attacking enemy's transform, a ball slower than _RestThreshold is pushed
			// along the enemy's frame. A moving ball facing 135 degrees or more away from the
			// enemy (head-on is 180) is sent back along its own reversed frame, keeping the
			// vertical part unreversed. Otherwise the enemy's frame is used. Without a transform,
			// the reversed own-frame rebound is used.
			if(t!=null)
			{
				if(velocity.magnitude<_RestThreshold)
				{
					velocity = t.TransformDirection(force);
				}
				else
				{
					float theta = Vector3.Angle(transform.forward, t.forward);
					if(theta>=135)
					{
						velocity = transform.TransformDirection(force) * -1;
						velocity.y = -velocity.y;
					}
					else
				    {
				        velocity = t.TransformDirection(force);
					}
				}
			}
			else
			{
				velocity = transform.TransformDirection(force) * -1;
				velocity.y = -velocity.y;
			}
			rigidbody.velocity = velocity;
			mRollerSquash.mToolbarHUD.UpdateHealth(-1);
		}
	}

	public void OnEnemyCollide(GameObject enemy)
	{
		EnEnemy iEnemy = (EnEnemy)enemy.GetComponent("EnEnemy");

		    // The enemy's transform is passed only while it is attacking. In any other state null
		    // is passed, which selects the own-frame rebound.
		    RBTakeHit(iEnemy._AttackForce, (iEnemy.pState!=EnEnemyState.ATTACK)?null:iEnemy.transform, iEnemy);

		if(mSquashMode)
		{
			 // The 100 hit to the enemy happens whenever squash mode is on, whether or not
			 // RBTakeHit applied anything to the ball.
			 enemy.SendMessage("TakeHit", 100);
		}
		       
	}

	public override void Respawn()
	{
		// The setter already stops flashing and sparks. The following lines also zero every timer,
		// so a respawned ball starts with no countdown or flashing.
		pInvincible = false;
		StopFlashing();
		StopSqashSparkEffect();
		mInvincible = false;
		mInvincibleTime = 0;
		mFlashingTimer = 0;
		mFlashingInterval = 0;

		
	}

	public override void FixedUpdate() 
	{
		// While paused, the avatar is held at mAvatarOffset and base physics is skipped for that
		// step.
		if (mRollerSquash._Paused)
		{
		    AvAvatar.pObject.transform.localPosition = mAvatarOffset;
            return;
		} 
        base.FixedUpdate();
	}

	public void PlaySfx(AudioClip snd, bool inLoop)
	{
		// Needs the SnChannel found in Start. The channel's queue is replaced by this single clip.
		if (snd == null || mSnChannel == null) return;
		AudioClip[] clipQueue = new AudioClip[] {snd};
		mSnChannel.pClipQueue = clipQueue;
		mSnChannel.pAudioSource.loop = inLoop;
		mSnChannel.Play();	
	}
	
	void Start()
	{
		base.Start();
		mSnChannel = gameObject.GetComponent(typeof(SnChannel)) as SnChannel;
		if (mSnChannel != null) mSnChannel.Acquire();  
	}
	
	public override void Update()
	{
		base.Update();
		
		if (pInvincible)
		{
            // Example with _InvincibleTime 5: flashing runs at 0.1 s from the hit; below 1.65 s
            // left (5 × 0.33) it speeds to 0.05 s, and below 0 invincibility ends. With
            // _SquashTime 8 and a warning time of 4, the warning and flashing begin under 4 s
            // left.
            mInvincibleTime -= Time.deltaTime;
			if(mInvincibleTime < _WarningTimeToSquashOver && !mIsWarningSfxPlayed)
			{
			    Debug.Log("------------------------------------------- start flashing called Sfx played++++++++++++++++++++++++++@@@@@@@@@@@@@@@@@@@@@@@");
				StartFlashing(0.1f);
				mIsWarningSfxPlayed = true;
				PlaySfx(_WarningSfxToSquashOver, false);
			}
            if(mInvincibleTime<0)
            {
                pInvincible = false;
				mSquashMode = false;
            }
			else if(mInvincibleTime<_InvincibleTime*0.33f)
			{
				SetFlashInterval(0.05f);
			}
		}

		if(mFlashingTimer>0)
		{
            mFlashingTimer -= Time.deltaTime;
			if(mFlashingTimer<=0)
			{
				Component[] renderers;
				renderers = GetComponentsInChildren(typeof(Renderer));
				foreach(Component i in renderers)
				{
					Renderer blendedRenderer = (Renderer) i;
					// Each renderer is inverted on its own, so renderers that start in different
					// states stay opposite to each other.
					blendedRenderer.enabled = !blendedRenderer.enabled;
				}
			    mFlashingTimer = mFlashingInterval;
			}
		}
    }

	public void ResetBallSFX()
	{
		pInvincible = false;
		Component sparks;
		// Only the first ParticleRenderer found among the children is disabled.
		sparks = GetComponentInChildren (typeof(ParticleRenderer));
		ParticleRenderer sparksRenderer = (ParticleRenderer)sparks;
		sparksRenderer.enabled = false;
	}
}
