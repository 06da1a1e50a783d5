/*
 * Holds one level's settings and progress flags, and puts its pearls back where they started. The
 * first ResetPearlPosition call only records the position of every child PpPushObject by tag; each
 * later call moves the children back to those positions. Positions are matched by order within
 * each tag, so the children must come back in the same order, with no more per tag than were
 * recorded.
 */
using UnityEngine;

using System.Collections.Generic;



public class PpLevelInfo : MonoBehaviour
{
    // Time To Beat
    public float _GameTime = 100.0f;                    
    public float _GoldTime = 50.0f;                   
    
    private bool mIsLocked;
	private string mLevelName;
    /// <summary>
    /// Shared by all levels and exposed read-only through pLevelCount; PpPlayerInfo derives its
    /// starting highest level from it.
    /// </summary>
    private static int mLevelCount = 30;

    private bool mIsGoldSandDollarEarned;
    private bool mIsWhiteSandDollarEarned;
	
	// Pearls
	private List<Vector3> mEasyPearlPositions = new List<Vector3>();
	private List<Vector3> mMediumPearlPositions = new List<Vector3>();
	private List<Vector3> mHardPearlPositions = new List<Vector3>();
	/// <summary>
	/// Set only when at least one child carries one of the three tags, so a level with no such
	/// children records again on every reset.
	/// </summary>
	private bool mIsPearlLoaded;

	
    public bool pIsLocked
    {
        get
        {
            return mIsLocked;
        }
        set
        {
            mIsLocked = value;
        }
    }
	
    public string pLevelName
    {
        get
        {
            return mLevelName;
        }
        set
        {
            mLevelName = value;
        }
    }

    public static int pLevelCount
    {
        get
        {
            return mLevelCount;
        }
    }

    public bool pIsGoldSandDollarEarned
    {
        get
        {
            return mIsGoldSandDollarEarned;
        }
        set
        {
            mIsGoldSandDollarEarned = value;
        }
    }

    public bool pIsWhiteSandDollarEarned
    {
        get
        {
            return mIsWhiteSandDollarEarned;
        }
        set
        {
            mIsWhiteSandDollarEarned = value;
        }
    }
	
	private void GetInitialPearlPositions()
	{
		Component[] lPearls = GetComponentsInChildren(typeof(PpPushObject));
		
		foreach(Component lPearl in lPearls)
		{
		    // Get the pearl type
			switch (lPearl.gameObject.tag)
			{
				case "EasyObject":
					mEasyPearlPositions.Add(lPearl.gameObject.transform.position);
					mIsPearlLoaded = true;
					break;
				case "MediumObject":
					mMediumPearlPositions.Add(lPearl.gameObject.transform.position);
					mIsPearlLoaded = true;
					break;
				case "HardObject":
					mHardPearlPositions.Add(lPearl.gameObject.transform.position);
					mIsPearlLoaded = true;
					break;
			}	
		}	
	}
	
	public void ResetPearlPosition()
	{
		// The recording call returns without moving anything, so pearls stay where they are on the
		// first reset.
		if(!mIsPearlLoaded)
		{
			GetInitialPearlPositions();
			return;
		}
		else
		{
		    // first initialize the counters for resetting
		    int lEasyNum = 0;
		    int lMediumNum = 0;
		    int lHardNum = 0;
		    
			Component[] lPearls = GetComponentsInChildren(typeof(PpPushObject));
			foreach(Component lPearl in lPearls)
			{
			    // Made kinematic so physics stops driving the pearl once it is placed; children
			    // without a rigidbody are still repositioned.
			    if(lPearl.rigidbody != null)
					lPearl.rigidbody.isKinematic = true;
					
				switch (lPearl.gameObject.tag)
				{
					case "EasyObject":
					    lPearl.gameObject.transform.position = mEasyPearlPositions[lEasyNum];
      					// Rotation goes to identity rather than a recorded value, since only
      					// positions are stored.
      					lPearl.gameObject.transform.rotation = Quaternion.identity;
      					++lEasyNum;
						break;
					case "MediumObject":
					    lPearl.gameObject.transform.position = mMediumPearlPositions[lMediumNum];
      					lPearl.gameObject.transform.rotation = Quaternion.identity;
      					++lMediumNum;
						break;
					case "HardObject":
					    lPearl.gameObject.transform.position = mHardPearlPositions[lHardNum];
      					lPearl.gameObject.transform.rotation = Quaternion.identity;
      					++lHardNum;
						break;
				}
			}
		} 
	}
}
