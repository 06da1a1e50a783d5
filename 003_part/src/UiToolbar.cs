/*
 * Toolbar that mirrors the helium tank count and two currency balances from ProductData into
 * animation and text items, and starts idle playback from the help button. Initialize must find
 * both currency text items; if either is missing, mEnable stays false and Update never polls.
 * Polling runs at most once every CHECKTIME seconds after ProductData reports ready. Only values
 * that changed since the last poll are redrawn.
 */
using UnityEngine;

public class UiToolbar : UiInterface
{
    UiItem mHelpBtn;
    /// <summary>
    /// Looked up by component name in Initialize and null when the GameObject lacks it;
    /// ProcessClicked, OnEnable and OnDisable all check for null.
    /// </summary>
    public CoIdleManager mIdleMgr;
    const float CHECKTIME = 2.0f;
    const int TOTAL_HEILUM_TANK = 10;
    float lastCheckTime;

    int whiteDollar;
    int glodDollar;
    int heliumTankCount;

    UiText dollartextItem = null;
    UiText goldtextItem = null;
    bool mEnable = false;

    public override void Initialize()
    {
        base.Initialize();
        AvAvatar.pToolbar = gameObject;
        // With the component disabled, Unity stops calling Update until something enables it
        // again. The change also raises OnDisable, which stops idles and turns cursor auto-hide
        // off.
        enabled = false;
        mHelpBtn = FindItem( "HelpBtn" );
        mIdleMgr = (CoIdleManager)gameObject.GetComponent( "CoIdleManager" );
        
        // Starting at zero delays the first poll until Time.time passes CHECKTIME.
        lastCheckTime = 0.0f;
        
        whiteDollar = 0;
        glodDollar = 0;
        heliumTankCount = 0;

        dollartextItem = (UiText)FindItem( "TxtWhiteNum" );
        goldtextItem = (UiText)FindItem( "TxtGoldNum" );

        if ( dollartextItem == null || goldtextItem == null )
        {
            mEnable = false;
            return;
        }
        mEnable = true;
        
        SetUiHeliumTanks(heliumTankCount);
        SetUiWhiteDollars(whiteDollar);
        SetUiGlodDollars(glodDollar);
    }

    public override void ProcessClicked(UiItem item)
    {
        if( item == mHelpBtn )
        {
            if ( mIdleMgr != null )
            {
                mIdleMgr.OnIdlePlay();
            }
        }
        else
        {
            base.ProcessClicked( item );
        }
    }

    public override void Update()
    {
        // Cursor auto-hide stays requested every frame while visible; OnDisable turns it off
        // again.
        if ( _Visible ) 
        {
            UiCursorManager.SetAutoHide( true );
        }
        
        base.Update();

        // Example: a poll at 4.1 s means the next poll runs on the first frame after 6.1 s.
        if ( mEnable == true 
             && lastCheckTime + CHECKTIME < Time.time 
             && ProductData.pIsReady )
        {
            lastCheckTime = Time.time;

            // heliuim tankes
            if ( heliumTankCount != ProductData.GetHeliumTanks() )
            {
                heliumTankCount = ProductData.GetHeliumTanks();
                SetUiHeliumTanks( heliumTankCount );
            }

            // white dollar;
            if ( whiteDollar != ProductData.pInstance.Dollars )
            {
                whiteDollar = ProductData.pInstance.Dollars;
                SetUiWhiteDollars( whiteDollar );
            }

            // glod dollar
            if ( glodDollar != ProductData.pInstance.Gold )
            {
                glodDollar = ProductData.pInstance.Gold;
                SetUiGlodDollars( glodDollar );
            }
        }
    }

    public virtual void OnEnable()
    {
        if ( mIdleMgr != null )
        {
            mIdleMgr.ResetIdles();
        }
    }
    
    public virtual void OnDisable()
    {
        if ( mIdleMgr != null )
        {
            mIdleMgr.StopIdles();
        }
        UiCursorManager.SetAutoHide( false );
    }

    public void SetUiWhiteDollars( int dollar )
    {
        if ( dollartextItem != null )
        {
            dollartextItem.SetText( dollar.ToString() );
        }
    }

    public void SetUiGlodDollars( int dollar )
    {
        if ( goldtextItem != null )
        {
            goldtextItem.SetText( dollar.ToString() );
        }
    }

    public void SetUiHeliumTanks( int tanks )
    {
        string itemName = "";

        // Walks items AniHubTank01 to AniHubTank09 and then AniHubTank10. Animation 1 plays for
        // tanks up to the count and animation 0 for the rest. For tanks=3, items 01-03 play 1 and
        // 04-10 play 0; counts of 10 or more light all of them.
        for ( int i = 1; i <= TOTAL_HEILUM_TANK; ++i )
        {
            if( i >= TOTAL_HEILUM_TANK )
            {
                itemName ="AniHubTank10";
            }
            else
            {
                itemName = "AniHubTank0" + i;
            }
            // The cast is a direct cast, so each item found under these names must be a UiAnim2D;
            // names with no item are skipped.
            UiAnim2D anim = (UiAnim2D)FindItem( itemName );
            if ( anim != null )
            {
                if ( i <= tanks )
                {
                    anim.Play( 1, 0, 1.0F );
                }
                else
                {
                    anim.Play( 0, 0, 1.0F );
                }
            }
        }
    }
}
