/*
 * Extends the toolbar into an in-game HUD with a start countdown, a countdown timer with markers,
 * health pips, a goal counter, a fading message and power-up animations. Events go to _EventObject
 * by SendMessage with DontRequireReceiver. If only _EventObjectName is set, Update resolves the
 * object by name. The timer counts only after StartTimer, and SetTimer stops it. OnEnable and
 * OnDisable are overridden, so idles are not reset on enable or stopped on disable here.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiToolbarHUD : UiToolbar
{
    public GameObject _EventObject;
    public string _EventObjectName = "";
    
    public float _MessageFadeStartTime = 5.0f;
    public float _MessageFadeTime = 2.0f;
    
    protected int mHealthCount;
    protected int mMaxHealthCount;

    protected int mGoalCount;

    protected bool mTimerOn = false;
    protected float mTimer;
    /// <summary>
    /// Kept in descending order by AddTimeMarker so that Update can fire the markers in sequence as
    /// the timer falls.
    /// </summary>
    protected List<float> mTimeMarkers;
    /// <summary>
    /// Index of the next marker not yet fired; StartTimer resets it to zero.
    /// </summary>
    int     mCurTimerMarkerIdx;

    protected UiItem mBackBtn;

    /// <summary>
    /// Separate from the base class's private field of the same name. This class checks it first in
    /// ProcessClicked, so a help click sends OnHelp and never reaches the base idle playback.
    /// </summary>
    protected UiItem mHelpBtn;
    
    protected UiText mGoalText;
    protected UiText mGoalNumText;
    protected UiText mTimerText;
    
    protected UiItem mHealthItem;
    protected UiAnim2D mCountDown;
    protected UiText mMessageItem;
    
    protected UiText mGoalDescItem;
    
    protected UiItem mHealthGroup;
    protected UiItem mGoalGroup;
    protected UiItem mMoneyGroup;
    protected UiItem mTimerGroup;
    protected UiItem mGoalDescGroup;
    
    public string _ExitLevel = "";
    
    public override void Initialize()
    {
        base.Initialize();
        
        mBackBtn = FindItem("BackBtn");
        mHelpBtn = FindItem("HelpBtn");
        
        mGoalText = (UiText)FindItem("TxtTarget");
        mGoalNumText = (UiText)FindItem("TxtCountNum");
        mTimerText = (UiText)FindItem("TxtTimer");
        
        mCountDown = (UiAnim2D)FindItem("AniCountDown");
        
        mMessageItem = (UiText)FindItem("TxtMessage");
        
        mGoalDescItem = (UiText)FindItem("GoalDesc");
        
        mHealthItem = FindItem( "AniHealth" );
        
        // Same item as mHealthItem; it is shown when SetMaxHealth is called.
        mHealthGroup = FindItem("AniHealth"); 
        mGoalGroup = FindItem("AniTrekCounter");
        mMoneyGroup = FindItem("AniToolbarCounter");
        mTimerGroup = FindItem("AniTrekTimer");
        mGoalDescGroup = FindItem("GoalDesc");
        
        if ( mHealthItem != null )
        {
            // Each child of the health item counts as one pip. Without that item the maximum stays
            // at the int default of zero.
            mMaxHealthCount = mHealthItem.GetNumChildren();
        }
        mHealthCount = mMaxHealthCount;
    }
    
    public override void ProcessClicked(UiItem item)
    {
        if(item == mBackBtn)
        {
            SetVisibility( false );
            AvAvatar.SetActive(false);
            RsResourceManager.LoadLevel( _ExitLevel );
        }
        else if(item == mHelpBtn)
        {
            if(_EventObject) _EventObject.SendMessage("OnHelp", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            base.ProcessClicked(item);
        }
    }
    
    /// <summary>
    /// Only the end of the countdown animation starts the game. It also re-enables the help button
    /// that StartCountDown disabled.
    /// </summary>
    public override void OnAnimEnd(UiAnim2D item, int aidx)
    {
        if(item == mCountDown)
        {
            mCountDown.SetVisibility(false);
            if(_EventObject != null)
            {
                _EventObject.SendMessage("OnStartGame", SendMessageOptions.DontRequireReceiver);
            }
            if(mHelpBtn != null)
            {
                mHelpBtn.Enable();
            }
        }
        base.OnAnimEnd(item, aidx);
    }

    public void StartCountDown()
    {
        if ( mCountDown == null )
        {
            return;
        }
        mCountDown.SetVisibility( true );
        mCountDown.Play( 0 );
        if(mHelpBtn != null)
        {
            mHelpBtn.Disable();
        }
    }

    /// <summary>
    /// Stops the timer and displays the new value truncated to whole seconds; StartTimer must
    /// follow to resume counting.
    /// </summary>
    public void SetTimer( float secs )
    {
        mTimerOn = false;
        mTimer = secs;
        if ( mTimerText != null )
        {
            if(mTimerGroup != null)
            {
                mTimerGroup.SetVisibility(true);
            }
            mTimerText.SetText( GetTimerString( (int)mTimer ) );
        }
    }

    public void StartTimer()
    {
        mTimerOn = true;
        mCurTimerMarkerIdx = 0;
    }

    /// <summary>
    /// true pauses and false resumes. Resuming keeps the marker index, unlike StartTimer.
    /// </summary>
    public void PauseTimer( bool t )
    {
        mTimerOn = !t;
    }

    /// <summary>
    /// Inserts before the first smaller value, which keeps the list descending. Adding 20 to
    /// [30,10] gives [30,20,10]. An equal value goes after its twin: adding 10 gives [30,10,10],
    /// and both markers fire.
    /// </summary>
    public void AddTimeMarker( float sec )
    {
        if ( mTimeMarkers == null )
        {
            mTimeMarkers = new List<float>();
        }
        int total = mTimeMarkers.Count;
        for ( int i = 0; i < total; ++i )
        {
            if ( mTimeMarkers[i] < sec )
            {
                mTimeMarkers.Insert( i, sec );
                return;
            }
        }
        mTimeMarkers.Add( sec );
    }

    /// <summary>
    /// The marker index is not reset here; the next AddTimeMarker creates a fresh list.
    /// </summary>
    public void ClearTimeMarkers()
    {
        mTimeMarkers = null;
    }

    /// <summary>
    /// Minutes, then seconds padded to two digits; 125 gives "2:05".
    /// </summary>
    public virtual string GetTimerString ( int tn )
    {
        int min = tn / 60;
        int sec = tn % 60;
        return ( min.ToString() + ":" + sec.ToString("D2") ) ;
    }

    /// <summary>
    /// Second half of a two-step fade. ShowTextMessage first blends white to white, which holds the
    /// message opaque for _MessageFadeStartTime. When that ends, alpha is 1, so a fade to
    /// transparent over _MessageFadeTime begins. When the fade ends, alpha is no longer 1, and the
    /// message is hidden.
    /// </summary>
    public override void EndColorBlendTo( UiItem item ) // replacement for OnEndColorBlendTo().
    {
        if ( item == mMessageItem )
        {
            if ( item.GetBlendColor().a == 1 )
            {
                mMessageItem.ColorBlendTo( Color.white,
                                           new Color( 1.0F, 1.0F, 1.0F, 0.0F ),
                                           _MessageFadeTime );
            }
            else
            {
                mMessageItem.SetVisibility( false );
            }
        }
    }

    public virtual void ShowTextMessage( string mtext )
    {
        if ( mMessageItem == null ) 
        {
            return;
        }
        mMessageItem.SetVisibility( true );
        mMessageItem.SetText( mtext );
        mMessageItem.ColorBlendTo( Color.white, Color.white, _MessageFadeStartTime );
    }


    public void StartPowerUp( string itemName )
    {
        UiItem powerup = FindItem( itemName );
        if ( powerup != null )
        {
            powerup.SetVisibility( true );

            // The item with this name is expected to be a UiAnim2D that has a "Still" animation.
            UiAnim2D anim = (UiAnim2D)powerup;
            if ( anim != null )
            {
                anim.Play( "Still" );
            }
        }
    }

    public virtual void FlashPowerUp( string itemName )
    {
        UiItem powerup = FindItem( itemName );
        if ( powerup != null )
        {
            UiAnim2D anim = (UiAnim2D)powerup;
            if ( anim != null )
            {
                anim.Play( "Flash" );
            }
        }
    }
    
    public virtual void StopPowerUp( string itemName )
    {
        UiItem powerup = FindItem( itemName );
        if ( powerup != null )
        {
            powerup.SetVisibility( false );

            UiAnim2D anim = (UiAnim2D)powerup;
            if ( anim != null )
            {
                anim.Stop();
            }
        }
    }
    
    /// <summary>
    /// Shows the first mHealthCount children and hides the rest. With 5 children and a count of 3,
    /// children 0-2 are visible and 3-4 hidden. mHealthItem must have been found.
    /// </summary>
    public virtual void DisplayHealth()
    {
        int total = mHealthItem.GetNumChildren();
        for ( int i = 0; i < total; ++i )
        {
            UiItem hp = mHealthItem.FindChildItemAt( i );
            if ( hp != null )
            {
                hp.SetVisibility( i < mHealthCount );
            }
        }
    }

    /// <summary>
    /// Refills health to the new maximum. The number of pips drawn is still limited to the children
    /// of the health item.
    /// </summary>
    public void SetMaxHealth( int maxnum )
    {
        if(mHealthGroup != null)
        {
            mHealthGroup.SetVisibility(true);
        }
        mMaxHealthCount = maxnum;
        ResetHealth();
    }
    
    /// <summary>
    /// Stores the value without clamping and sends no OnHealthUpdate.
    /// </summary>
    public void SetHealth( int hc )
    {
        mHealthCount = hc;
        DisplayHealth();
    }

    public void ResetHealth()
    {
        mHealthCount = mMaxHealthCount;
        DisplayHealth();
    }
    
    /// <summary>
    /// Clamps to the range 0 to max, but sends OnHealthUpdate only when the value was not above
    /// max. Example with max 5: count 4 plus 3 is clamped to 5 with no message. Count 2 minus 3 is
    /// set to 0, and OnHealthUpdate(0) is sent.
    /// </summary>
    public void UpdateHealth( int deltaVal )
    {
        mHealthCount += deltaVal;
        if ( mHealthCount > mMaxHealthCount )
        {
            mHealthCount = mMaxHealthCount;
        }
        else
        {
            if ( mHealthCount <= 0 )
            {
                mHealthCount = 0;
            }
            if ( _EventObject != null )
            {
                _EventObject.SendMessage( "OnHealthUpdate", mHealthCount,
                                          SendMessageOptions.DontRequireReceiver  );
            }
        }
        DisplayHealth();
    }
    
    public void SetGoalDesc( string gtext )
    {
        if ( mGoalDescItem != null )
        {
            if(mGoalDescGroup != null)
            {
                mGoalDescGroup.SetVisibility(true);
            }
            mGoalDescItem.SetText( gtext );
        }
    }
    
    public void SetGoalText( string gtext )
    {
        if ( mGoalText != null )
        {
            if(mGoalGroup != null)
            {
                mGoalGroup.SetVisibility(true);
            }
            mGoalText.SetText( gtext );
        }
    }
    
    /// <summary>
    /// Writes the number to both TxtCountNum and TxtTargetNum, but only when TxtCountNum exists.
    /// </summary>
    public void SetGoal( int num )
    {
        mGoalCount = num;
        if ( mGoalNumText != null )
        {
            UiText mGoalNumText2 = (UiText)FindItem("TxtTargetNum");
            if(mGoalNumText2 != null)
            {
                mGoalNumText2.SetText(mGoalCount.ToString());
            }
            if(mGoalGroup != null)
            {
                mGoalGroup.SetVisibility(true);
            }
            mGoalNumText.SetText( mGoalCount.ToString() );
        }
    }

    /// <summary>
    /// The text and OnGoalUpdate both use the value before it is floored at zero. With a count of 1
    /// and delta -3, "-2" is shown and sent, and then 0 is stored.
    /// </summary>
    public void UpdateGoal( int deltaVal )
    {
        int oldCount = mGoalCount;
        mGoalCount += deltaVal;;
        if ( mGoalNumText != null )
        {
            mGoalNumText.SetText( mGoalCount.ToString() );
        }
        if ( _EventObject != null )
        {
            _EventObject.SendMessage( "OnGoalUpdate", mGoalCount,
                                      SendMessageOptions.DontRequireReceiver  );


        }
        if ( mGoalCount <= 0 )
        {
            mGoalCount = 0;
        }
    }
    
    public override void Update()
    {
        base.Update();
        
        // Looks up the target by name only once it is missing. On failure it logs once and clears
        // the name so the search stops. That frame's timer step is skipped.
        if ( _EventObject == null && _EventObjectName.Length > 0 )
        {
            _EventObject = GameObject.Find( _EventObjectName );
            if ( _EventObject == null )
            {
                Debug.LogError( "Message object " + _EventObjectName + " not found." );
                _EventObjectName = "";
                return;
            }
        }
        
        if ( mTimerOn )
        {
            // The text changes only when the whole-second part changes. Example: 3.02 minus 0.05
            // gives 2.97, so old 3 and new 2 rewrite the text as "0:02". On reaching zero,
            // OnTimeUp is sent first; the text update and any remaining markers follow in the same
            // frame.
            if(mTimer > 0)
            {
                int oldTime = (int)mTimer;
                mTimer -= Time.deltaTime;
                int newTime = (int)mTimer;
                if(mTimer <= 0)
                {
                    if ( _EventObject != null )
                    {
                        _EventObject.SendMessage( "OnTimeUp", SendMessageOptions.DontRequireReceiver  );
                    }
                    mTimer = 0;
                    mTimerOn = false;
                }
                if(oldTime != newTime)
                {
                    if ( mTimerText != null )
                    {
                        mTimerText.SetText( GetTimerString( newTime ) );
                    }
                }
                if ( _EventObject != null )
                {
                    // The while loop can fire several markers in one frame. Without an event
                    // object the index does not advance, so those markers fire later, once the
                    // object exists.
                    if ( mTimeMarkers != null )
                    {
                        while( mCurTimerMarkerIdx < mTimeMarkers.Count &&
                               mTimer < mTimeMarkers[mCurTimerMarkerIdx] )
                        {
                            _EventObject.SendMessage( "OnTimeMarker", mTimeMarkers[mCurTimerMarkerIdx],
                                                      SendMessageOptions.DontRequireReceiver  );
                            mCurTimerMarkerIdx++;
                        }
                    }
                }
            }
        }
    }

    public void Collect( GameObject collectObj )
    {
        if ( _EventObject != null )
        {
            _EventObject.SendMessage( "OnCollect", collectObj,
                                      SendMessageOptions.DontRequireReceiver  );
        }
        
    }

    /// <summary>
    /// Replaces the base behavior: it only turns cursor auto-hide off and does not stop idles.
    /// </summary>
    public override void OnDisable()
    {
        UiCursorManager.SetAutoHide( false );

    }
    
    public override void OnEnable()
    {
    }
}
