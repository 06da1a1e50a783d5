/*
 * Decides whether a level change needs a memory reset, and supplies what is shown while that reset
 * runs. DoesLevelChangeRequireReset compares the largest free block reported by WiiPerf for two
 * regions against two byte limits. The reset screen uses a fade time, a texture size, a position
 * centred from that size, and a random pair of adjacent texture names. The texture names come back
 * in one shared static array that every read refills.
 */
using System;

using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class ProductConfig
{
    // Used to determine if we require a memory reset.
    private const UInt32 MEM1_RESET_LIMIT = 3 << 20;
    /// <summary>
    /// The limits work out to 3 &lt;&lt; 20 = 3,145,728 bytes and 4 &lt;&lt; 20 = 4,194,304 bytes.
    /// </summary>
    private const UInt32 MEM2_RESET_LIMIT = 4 << 20;

    private static int mResetFadeTime;
    public static int pResetFadeTime { get { return mResetFadeTime; } } 
    
    private static Vector2 mResetTextureSize;
    public static Vector2 pResetTextureSize { get { return mResetTextureSize; } } 
    
    public static Vector2 pResetTexturePosition
    {
    	get 
    	{
    		// Screen.width / 2 is integer division, and the float half-size is then subtracted.
    		// For example, a 640x480 screen and a 128x64 texture give (256, 208).
    		Vector2 pos = new Vector2(Screen.width / 2 - (mResetTextureSize.x / 2),Screen.height / 2 - (mResetTextureSize.y / 2));
    		return pos;
    	}
    }

    // Used for memory reset.
    private static string[] mTexturesUsed = new string[2];

    public static string[] pResetTextureNames
    {
    	get 
    	{
    		return GetResetTextures();
    	}
    }
    
    // Only used to reset memory on Wii when changing levels.
    public static bool DoesLevelChangeRequireReset(string inCurrentLevel, string inNextLevel)
    {
        bool doesResetRequire = false;
        // In the editor nothing is queried and the result is always false. The two level names are
        // never read.
        if (!Application.isEditor)
        {
            uint size = WiiPerf.GetLargestFreeBlock(1);
            if (size < MEM1_RESET_LIMIT)
            {
                doesResetRequire = true;
            }
            else
            {
                // The second region is checked only when the first has at least its limit free.
                // Either region falling short requests a reset.
                size = WiiPerf.GetLargestFreeBlock(2);
                if (size < MEM2_RESET_LIMIT)
                {
                    doesResetRequire = true;
                }
            }
        }
        return doesResetRequire;
    }
    
    // Additive levels are not reset.
    public static int GetAdditiveLevelCount(string inLevel)
    {
        // Always returns 0, whatever level name is passed.
        return 0;
    }
    
    // Only used to select a texture to display while the memory is being reset.
    private static string[] GetResetTextures()
    {
        string [] textures = new string[]
        {
            "images/PunkBounce003.tpl",
            "images/PunkBounce004.tpl",
            "images/PunkBounce005.tpl",
            "images/PunkBounce009.tpl",
            "images/PunkBounce010.tpl"
        };
        // The integer Random.Range excludes its upper bound, so index1 is 0 to 4. index2 is the
        // next entry and wraps, so index1 = 4 gives index2 = 0.
        int index1 = UnityEngine.Random.Range(0, textures.Length);
        int index2 = index1 + 1;
        if (index2 >= textures.Length)
        {
            index2 = 0;
        }
        mTexturesUsed[0] = textures[index1];
        mTexturesUsed[1] = textures[index2];
        // Returns the shared static array itself, so a caller holding an earlier result sees it
        // overwritten by the next call.
        return mTexturesUsed;
    }
}
