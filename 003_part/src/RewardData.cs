using System;
using UnityEngine;

/// <summary>
/// The Reward data structure defines all the rewards that need to be returned
/// to the gameplay system
/// </summary>
[Serializable]
public class RewardLevelInfo
{
    public string _Name;

    // Collectibles that can be found and kept in the game
    public int[] _WhiteDollars = new int[3]; // normal dollars
    public int[] _GoldDollars = new int[3];  // gold dollars

    public int _IncrGD = 1;
    public int _IncrSD = 1;
}

/// <summary>
/// This class is used for tracking the amount of currency and the 
/// increment levels found 
/// </summary>
[Serializable]
public class LevelInfo
{
    public int mNumWD;
    public int mNumGD;

    public bool mWDIncrDone = false;
    public bool mGDIncrDone = false;

    public void IncrementWD(int incrCount)
    {
        // Counts only when product data exists and the mode is not PLAY3DGAME.
        if (ProductData.pInstance != null && WiiFrameUpdate.pGameMode != GameMode.PLAY3DGAME)
        {
            mNumWD += incrCount;
        }
    }

    public void IncrementGD(int incrCount)
    {
        if (ProductData.pInstance != null && WiiFrameUpdate.pGameMode != GameMode.PLAY3DGAME)
        {
            // The unlock range uses the stored Gold total, not mNumGD. Example: Gold 95 plus 10
            // checks 95 to 105 for a newly unlocked asset.
            int before = ProductData.pInstance.Gold;
            int after = before + incrCount;

            Debug.Log("BEFORE AND AFTER IS " + before + " - " + after);

            // Check if an unlocked sequence should be activated here
            if (UnlockTables.IsNewAssetUnlocked("Avatar", before, after))
            {
                Debug.Log("AVATAR UNLOCK SEQUENCE SET");
                RewardSystem.mPlayAvatarPartUnlockSequence.pValue = true;
                ProductData.SetUnlockAvatarSequence(false);
            }

            if (UnlockTables.IsNewAssetUnlocked("House", before, after))
            {
                Debug.Log("HOUSE UNLOCK SEQUENCE SET");
                RewardSystem.mPlayHousePartUnlockSequence.pValue = true;
                ProductData.SetUnlockHouseSequence(false);
            }

            // Only the level counter changes here; Gold itself is not updated.
            mNumGD += incrCount;
        }
    }

}
