/*
 * Builds a column of centred text rows from the tnCredits table in a text asset, then moves the
 * panel upward each frame until it has passed its own height, and then asks the parent UiCredits
 * to end. Initialize parses the asset into named tables and registers this scroller with the
 * parent. OnEnable adds the rows and starts the motion, and LateUpdate moves the panel. Initialize
 * must run before the component is enabled, because StartCredits reads mMasterTables.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
// class UiCreditsScroll
//-----------------------------------------------------------------------------
public class UiCreditsScroll : UiInterface
{
    public TextAsset _CreditsDataTextAsset = null;
	public GUISkin 	 _PlainTextSkin; 
	public GUISkin 	 _BoldTextSkin; 
	public GUISkin 	 _BoldUnderlineTextSkin; 

	private UiCredits 					mMainUI = null;
	private Dictionary<string, UtTable> mMasterTables = null;
	private UtTable 	                mCreditsTable	= null;
	private bool 	mScroll	= false;
	private float	mTime	= 0.0f;
	
	public float 	_ScrollRate	= 3.0f;
	/// <summary>
	/// Panel height in pixels, which StartCredits sets to fit the records; scrolling stops once the
	/// position falls below its negative.
	/// </summary>
	private int 	mHeight		= 600;

	//-----------------------------------------------------------------------------
	public override void Initialize()
	{
		Transform t = transform.parent;
		mMainUI = (UiCredits)t.gameObject.GetComponent("UiCredits");
		mMainUI.mScroll = this;
		mMasterTables = new Dictionary<string, UtTable>();
		
        UtDataIO.TableCollectionResAssign(_CreditsDataTextAsset.bytes, mMasterTables);
	}
	
	//-----------------------------------------------------------------------------
	public void OnEnable()
	{
        StartCredits();
    }
	
	//-----------------------------------------------------------------------------
	public void StartCredits()
	{
        if (_CreditsDataTextAsset == null)
        {
            return;
        }
        mCreditsTable = mMasterTables["tnCredits"];

        int numRecords = mCreditsTable.GetRecordCount();
        // Each record takes 50 pixels plus 60 of margin, so 20 records give 60 + 20 * 50 = 1060.
        mHeight = 60 + (numRecords * 50);
        SetWidthHeight(800, mHeight, false);

        for (int i = 0; i < numRecords; i++)
        {
            string theString = mCreditsTable.GetValue<string>(mCreditsTable.GetFieldIndex("tfString"), i);
            GUISkin theSkin = _PlainTextSkin;

            // An empty string keeps the plain skin without reading the style fields.
            if (theString != "")
            {
                int isBold = mCreditsTable.GetValue<int>(mCreditsTable.GetFieldIndex("tfBold"), i);
                int isUnderline = mCreditsTable.GetValue<int>(mCreditsTable.GetFieldIndex("tfUnderLine"), i);
                // Underline only counts together with bold; a row with tfUnderLine 1 and tfBold 0
                // falls through to the plain skin.
                if (isBold == 1 && isUnderline == 1)
                {
                    theSkin = _BoldUnderlineTextSkin;
                }
                else if (isBold == 1)
                {
                    theSkin = _BoldTextSkin;
                }
                else
                {
                    theSkin = _PlainTextSkin;
                }
            }

            // Rows sit at y 10, 60, 110 and so on, the same 50-pixel pitch used for mHeight.
            float yPos = 10 + i * 50;
            UiText t = new UiText(theSkin, theString, 400, yPos, new Rect(0, 0, 700, 35), 5);
            t.SetCenterReg(true);
            AddItem(t);
        }

		// Starts at y 650, which matches the value LateUpdate's formula gives at mTime 0.
		SetPosition(_Pos.x, 650);
		
		mTime	= 0.0f;
		mScroll	= true;
	}
	
	//-----------------------------------------------------------------------------
	public override void Update() 
	{
		base.Update();
	}

	//-----------------------------------------------------------------------------
	public void LateUpdate()
	{
		if (mScroll == true)
		{
			mTime += Time.deltaTime;
			// The panel rises 10 * _ScrollRate pixels per second from 650; at the default rate of
			// 3 that is 30 per second, so a 1060-pixel panel stops after (650 + 1060) / 30 = 57
			// seconds.
			float newpos = (-10.0f * mTime * _ScrollRate + 650.0f);
			if (newpos < (-1 * mHeight))
			{
				// mScroll is cleared first so EndScroll is reached once, and EndScroll disables
				// this component.
				mScroll = false;
				mMainUI.EndScroll();
			}
			else
				SetPosition(_Pos.x, newpos);
		}
	}
}
