/*
 * A proximity mine for the jetpack game. It arms when the avatar comes within _ExplodeRange, which
 * plays an alert and starts its animation. It explodes once _ExplodeTimer has passed since arming,
 * or at once when the avatar or a projectile touches it. Exploding spawns particles, tells the
 * game about damage only if the avatar is in range, and deactivates the mine shortly afterwards.
 * OnEnable resets both flags, so a reactivated mine starts unarmed again.
 */
using UnityEngine;

public class JetPackMine :MonoBehaviour
{
	/// <summary>
	/// The mine stays active this long after exploding so the explosion can play before Update
	/// deactivates it.
	/// </summary>
	private const float PARTICLE_EFFECT_DELAY = .25f;
	private float mDestroyDelayTime;
	
	private bool mbIsMineActivated;
	private bool mbIsMineExploded;
	public AudioClip _AlertSFX;
	public AudioClip _ExplodeSFX;
	public Transform[] _ExplodeParticles;
	private float mMineActivationTime;
	public float _ExplodeTimer;
	public float _ExplodeRange;
	private JetpackGame mJetpackGame;
	private GrPageFlip mMineAnim;
	private float mAnimSpeed;
	
	public void OnEnable()
	{
		mbIsMineExploded = false;
		mbIsMineActivated = false;
		// The animation child is picked by game type, so each variant needs the matching child
		// name or the GetComponent call fails.
		mJetpackGame = (JetpackGame)GameObject.Find( "PfJetpackGame" ).GetComponent( "JetpackGame" );
		if( mJetpackGame._GameType == JetPackGameType.MANTARAY)
		{
			mMineAnim = (GrPageFlip)gameObject.transform.Find("MantaRayMine").GetComponent( "GrPageFlip" ); 
		}
		else
		{
			mMineAnim = (GrPageFlip)gameObject.transform.Find("MtnJetpackMine").GetComponent( "GrPageFlip" );
		}
		// The speed is saved before stopping so that PlayAnim at arming can restart at the
		// configured rate.
		mAnimSpeed = mMineAnim._Speed;
		mMineAnim.StopAnim();			
	}
	
	public void OnTriggerEnter( Collider inCollider )
	{
		// This ignores any collision during the post-explosion delay, so one mine never explodes
		// twice.
		if( mbIsMineExploded )
		{
			return;		
		}
		// A projectile also counts as an avatar hit, but only a projectile is destroyed and
		// reported as a mine kill.
		bool projectile = inCollider.gameObject.name == "PfJetProjectile(Clone)";
		bool avatar = projectile || inCollider.gameObject.name == "PfAvatar";
		if( avatar )
		{
			if ( projectile )
			{
				Destroy( inCollider.gameObject );
				mJetpackGame.OnMineDestroyed();
			}
			Explode();
		}
	}	
	
	public void Update()
	{
		// For example, a mine exploding at time 10.0 is deactivated on the first frame after
		// 10.25.
		if( mbIsMineExploded && Time.time > mDestroyDelayTime )
		{
			gameObject.SetActiveRecursively( false );
		}
		else if( !mbIsMineExploded )
		{
			//are we going to explode now
			if( mbIsMineActivated && (Time.time - mMineActivationTime) > _ExplodeTimer )
			{
				Explode();
			}
			else if ( !mbIsMineActivated )
			{
				GameObject lAvatar = GameObject.Find( "PfAvatar" );
				float lDistance = Vector3.Distance( transform.position, lAvatar.transform.position ); 
				if ( lDistance < _ExplodeRange )
				{
					mMineActivationTime = Time.time;
					mbIsMineActivated = true;

					AudioSource.PlayClipAtPoint( _AlertSFX, Camera.main.transform.position );

					mMineAnim.PlayAnim(mAnimSpeed);
				}
			}
		}
	}

	public void Explode()
	{
		SnChannel.Play( _ExplodeSFX, "", 0, true );		
        foreach ( Transform lParticle in _ExplodeParticles )
        {
            Transform lMine = (Transform)Instantiate( lParticle, transform.position, transform.rotation );
            foreach( ParticleEmitter lEmitter in lMine.gameObject.GetComponentsInChildren( typeof( ParticleEmitter ) ) )
            {
                lEmitter.emit = true;  
            }
        }
        mDestroyDelayTime = Time.time + PARTICLE_EFFECT_DELAY;
        mbIsMineExploded = true;	
		
		// Damage is checked against the same range at the moment of explosion, so a mine shot from
		// far away never hurts the avatar.
		GameObject lAvatar = GameObject.Find( "PfAvatar" );
		float lDistance = Vector3.Distance( transform.position, lAvatar.transform.position ); 
		if ( lDistance < _ExplodeRange )
		{
			mJetpackGame.OnMineExplosion();
		}
    }	
}
