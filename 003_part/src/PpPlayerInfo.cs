/*
 * Keeps the player's running score and the rewards at the end of a level. PpScore adds pearls,
 * pearl points and an optional time bonus for each finished level, and sets the current level's
 * sand dollar flags. It reads point values from the PpPlayerInfo singleton, which is found by the
 * PfPlayerInfo object name and then cached.
 */
using UnityEngine;

public class PpScore
{
    private int mPoints;
    private int mPearlCount;
    private int mBonusPoint;
    private bool mIsTimeBonusUsed;

    public int pPoints
    {
        get
        {
            return mPoints;
        }
    }

    public int pPearlCount
    {
        get
        {
            return mPearlCount;
        }
    }

    public int pBonusPoint
    {
        get
        {
            return mBonusPoint;
        }
        set
        {
            mBonusPoint = value;
        }
    }

    public bool pIsTimeBonusUsed
    {
        get
        {
            return mIsTimeBonusUsed;
        }
        set
        {
            mIsTimeBonusUsed = value;

            // Using the time bonus zeroes pBonusPoint; clearing the flag restores it from the
            // singleton's _BonusPoint.
            if (mIsTimeBonusUsed)
            {
                pBonusPoint = 0;
            }
            else
            {
                pBonusPoint = PpPlayerInfo.pInstance._BonusPoint;
            }

        }
    }

    private int GetScore(int iPearlCount)
    {
        // Zero pearls returns -1 rather than 0, and UpdateScoreInfo adds that value as is.
        if (iPearlCount <= 0)
        {
            return -1;
        }

        return iPearlCount * PpPlayerInfo.pInstance._PearlPointValue;
    }

    public void UpdateScoreInfo(int iLevelIndex, int iPearlCount, float iTimeTaken, float iGoldTime)
    {
        if (iPearlCount < 0 || iTimeTaken < 0 || iGoldTime < 0 || iLevelIndex < 0)
        {
            return;
        }
        
        // With the default values, 3 pearls and an unused bonus add 3 × 10 + 15 = 45 points;
        // iLevelIndex is only checked for being non-negative.
        mPearlCount += iPearlCount;

        int lCurrentPoint = 0;
        lCurrentPoint = GetScore(iPearlCount);

        if (!mIsTimeBonusUsed)
        {
            lCurrentPoint += PpPlayerInfo.pInstance._BonusPoint;
        }

        mPoints += lCurrentPoint;

        PpLevelInfo lLevelInfoScript = UiPushToolbar.pInstance.mCurrentLevelGroup.GetComponent(typeof(PpLevelInfo)) as PpLevelInfo;

        // Finishing always earns the white sand dollar; gold compares whole seconds, so 50.9 s
        // against a gold time of 50 earns it and 51.0 s does not.
        lLevelInfoScript.pIsWhiteSandDollarEarned = true;
       
        if (Mathf.Floor(iTimeTaken) <= Mathf.Floor(iGoldTime))
        {
            lLevelInfoScript.pIsGoldSandDollarEarned = true;
        }
        else
        {
            lLevelInfoScript.pIsGoldSandDollarEarned = false;
        }
    }



}

public class PpPlayerInfo : MonoBehaviour
{
    private static PpPlayerInfo mInstance;

    public int _PearlPointValue = 10;
    public int _BonusPoint = 15;
    /// <summary>
    /// Starts at the last index, 29 with the 30 levels from PpLevelInfo.
    /// </summary>
    private int mHighestCompletedLevel = PpLevelInfo.pLevelCount - 1;

    private PpScore mScore = new PpScore();

    //  intended for the extras
    public bool pIsMember
    {
        get
        {
            return true;
        }
    }

    public int pHighestCompletedLevel
    {
        get
        {
            return mHighestCompletedLevel;
        }
        set
        {
            mHighestCompletedLevel = value;
        }
    }

    public PpScore pScore
    {
        get
        {
            return mScore;
        }
    } 

    public static PpPlayerInfo pInstance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject lPlayerInfoObj = GameObject.Find("PfPlayerInfo");
                // Returns null without caching when the object is absent, so the next access
                // searches again.
                if (!lPlayerInfoObj)
                    return null;

                mInstance = lPlayerInfoObj.GetComponent(typeof(PpPlayerInfo)) as PpPlayerInfo;

            }
            return mInstance;
        }
    }

    private void Start()
    {
        pInstance.pScore.pIsTimeBonusUsed = false;
    }

}
