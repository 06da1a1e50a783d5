/*
 * Fan triggers move the avatar 15 units vertically. Entering the trigger freezes the avatar state,
 * records its start position and plays the sound for its direction. Update then moves the avatar
 * at SPEED units per second until the next step would pass the target, snaps it exactly onto the
 * target and restores the idle state. Subclasses set the direction in Start.
 */
using UnityEngine;

public class JetpackFan : MonoBehaviour
{
    /// <summary>
    /// The values act as sign multipliers in the position maths.
    /// </summary>
    protected enum FanDirection
    {
        Up = 1,
        Down = -1
    }

    protected const float SPEED = 20f;
    public JetpackGame mJetpackGame;
    protected Vector3 mAvatarStartPos;
    protected float mEndYPos;
    protected bool mbOperating;
    protected FanDirection mFanDirection;

    public virtual void Start()
    {
        mJetpackGame = (JetpackGame)GameObject.Find( "PfJetpackGame" ).GetComponent( "JetpackGame" );	
    }

    public void OnTriggerEnter( Collider inCollider )
    {
        Debug.Log( "JetpackFan trigger: " + name + " with " + inCollider.gameObject.name );
        if( inCollider.gameObject.name == "PfAvatar" )
        {
            AvAvatar.pState = AvAvatarState.FNTS_IDLE;
            mAvatarStartPos = AvAvatar.GetPosition();
            // For example, a start y of 10 with Down gives an end y of -5; entering again mid-move
            // resets the start.
            mEndYPos = mAvatarStartPos.y + ((int)mFanDirection * 15f);
            if ( mFanDirection == FanDirection.Up )
            {
                SnChannel.Play( mJetpackGame._FanUpSFX, "SFX_Pool", 0, true, gameObject );
            }
            else
            {
                SnChannel.Play( mJetpackGame._FanDownSFX, "SFX_Pool", 0, true, gameObject );
            }
            mbOperating = true;
        }
    }

    /// <summary>
    /// Strict comparisons end the move once the next step would pass the target.
    /// </summary>
    protected bool EndOfMovementCheck( float newY )
    {
        if ( (mFanDirection == FanDirection.Up && newY > mEndYPos) ||
             (mFanDirection == FanDirection.Down && newY < mEndYPos ))
        {
            return true;
        }
        return false;
    }

    public void Update()
    {
        if( mbOperating )
        {
            Vector3 lAvatarPos = AvAvatar.GetPosition();
            // At 60 frames per second, each step is about 0.33 units.
            float lNewY = lAvatarPos.y + ((int)mFanDirection * SPEED * Time.deltaTime);
            if ( !EndOfMovementCheck( lNewY ) )
            {
                Vector3 lNewPos = new Vector3(lAvatarPos.x, lNewY, lAvatarPos.z );
                AvAvatar.SetPosition( lNewPos ); 
            }
            else
            {
                mbOperating = false;
                // This snaps to the exact target rather than to lNewY, so overshoot never occurs;
                // x and z stay as they are.
                lNewY = mAvatarStartPos.y + ((int)mFanDirection * 15f);
                Vector3 lNewPos = new Vector3(lAvatarPos.x, lNewY, lAvatarPos.z );
                AvAvatar.SetPosition( lNewPos ); 
                AvAvatar.pState = AvAvatarState.IDLE;
            }
        }
    }
}
