/*
 * Holds a player's saved progress as one serializable object reached through a static singleton.
 * The first pInstance access runs Init once: it installs defaults synchronously and then requests
 * the stored copy from WsWebService. ServiceEventHandler swaps in the returned object, or falls
 * back to defaults on empty data or error. Tutorials and per-game status records are edited in two
 * static lists. Save copies those lists into the instance's arrays and sends the whole object
 * back. Most setters save immediately, but CompleteTask and AddNewItem leave saving to a later
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class ProductData
{
    /// <summary>
    /// Upper bound on the value returned by GetHeliumTanks.
    /// </summary>
    public const int END_GAME_HELIUM_TANK_COUNT = 10;
    public const int MAX_PLAY_THROUGH = 3;
    /// <summary>
    /// Sentinel meaning "leave this reward untouched" in SetGameRewardStatus and AddNewItem. It is
    /// also the default Step.
    /// </summary>
    public const int NO_CHANGE = -1;
    public const int ALL_DOLLARS_COLLECTED = 1;
    public const int ALL_GOLD_DOLLARS_COLLECTED = 2;

	/// <summary>
	/// These backing fields are what gets serialized. Tutorials and GameSatatusArray are refreshed
	/// from the static lists only inside Save, so between saves those two arrays can lag behind the
	/// lists.
	/// </summary>
	private string lastSceneField;
	private int heliumTankSeqField;
	private int unlockHouseItemSeqField;
	private int unlockAvatarItemSeqField;
	private int playThroughField;
	private int levelField;
	private int missionField;
	private int stepField;
	private int[] tasksField;
	private string[] tutorialsField;
	private int dollarsField;
	private int goldField;
	private int lastRewardCutSceneField;
	private ProductDataGameSatatus[] gameSatatusArrayField;
	
	public string LastScene { get { return lastSceneField; } set { lastSceneField = value; } }
	public int HeliumTankSequence { get { return heliumTankSeqField; } set { heliumTankSeqField = value; } }
	public int UnlockAvatarItems { get { return unlockAvatarItemSeqField; } set { unlockAvatarItemSeqField = value; } }
	public int UnlockHouseItems { get { return unlockHouseItemSeqField; } set { unlockHouseItemSeqField = value; } }
	public int PlayThrough { get { return playThroughField; } set { playThroughField = value; } }
	public int Level { get { return levelField; } set { levelField = value; } }
	public int Mission { get { return missionField; } set { missionField = value; } }
	public int Step { get { return stepField; } set { stepField = value; } }
	public int[] Tasks { get { return tasksField; } set { tasksField = value; } }
	public string[] Tutorials { get { return tutorialsField; } set { tutorialsField = value; } }
	public int Dollars { get { return dollarsField; } set { dollarsField = value; } }
	public int Gold { get { return goldField; } set { goldField = value; } }
	public int LastRewardCutScene { get { return lastRewardCutSceneField; } set { lastRewardCutSceneField = value; } }
	public ProductDataGameSatatus[] GameSatatusArray { get { return gameSatatusArrayField; } set { gameSatatusArrayField = value; } }
	
    /// <summary>
    /// Replaced wholesale by InitDefault and by the service response. A reference a caller kept to
    /// an earlier instance is no longer the one Save sends.
    /// </summary>
    private static ProductData mInstance = null;
	/// <summary>
	/// Set before the request starts and never cleared, so Init issues at most one fetch, even if
	/// that fetch fails.
	/// </summary>
	private static bool mInitialized = false;

    /// <summary>
    /// The live collections that the tutorial and status methods edit. The arrays on the instance
    /// are derived from them.
    /// </summary>
    private static List<string> mTutorialsList = null;
    private static List<ProductDataGameSatatus> mGameSatatusList = null;

    /// <summary>
    /// Because Init installs defaults before the fetch, this returns a non-null default object
    /// straight away. The service response may replace it later.
    /// </summary>
    public static ProductData pInstance { get { if (!pIsReady) { Init(); } return ProductData.mInstance; } }
    public static bool pIsReady { get { return (ProductData.mInstance != null); } }
    public static List<string> pTutorialsList { get { return ProductData.mTutorialsList; } set { ProductData.mTutorialsList = value; } }
    public static List<ProductDataGameSatatus> pGameSatatusList { get { return ProductData.mGameSatatusList; } set { ProductData.mGameSatatusList = value; } }

    public static void Init()
    {
		if (!mInitialized)
		{
	        mInitialized = true;
	        InitDefault();
	        WsWebService.GetProductData(ServiceEventHandler, null);
		}
    }

    /// <summary>
    /// Resets the instance and both lists. Dollars, Gold, LastRewardCutScene and GameSatatusArray
    /// keep field defaults (0, 0, 0, null). mInitialized is left as is.
    /// </summary>
    public static void InitDefault()
    {
        mInstance = new ProductData();
        mInstance.LastScene = "AvatarCreator";
        mInstance.PlayThrough = 0;
        mInstance.UnlockAvatarItems = 0;
        mInstance.UnlockHouseItems = 0;
        mInstance.HeliumTankSequence = 0;
        mInstance.Level = 0;
        mInstance.Mission = 0;
        mInstance.Step = NO_CHANGE;
        mInstance.Tasks = null;
        mInstance.Tutorials = null;
        mTutorialsList = new List<string>();
        mGameSatatusList = new List<ProductDataGameSatatus>();
    }
	
	/// <summary>
	/// The arrays must be rebuilt from the lists first, because only the instance is sent. The
	/// reply goes to ServiceEventHandler, which just logs it because its type is not GET_PRODUCT.
	/// </summary>
	public static void Save()
	{
        if (pIsReady)
        {
            mInstance.Tutorials = mTutorialsList.ToArray();
            mInstance.GameSatatusArray = mGameSatatusList.ToArray();
            WsWebService.SetProductData(mInstance, ServiceEventHandler, null);
        }
	}
	
    /// <summary>
    /// Logs every response, but acts only on GET_PRODUCT completion or error. Other event types
    /// leave the current instance as it is.
    /// </summary>
    private static void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject, System.Object inUserData)
    {
        Debug.Log(":::::::::::::::::::::::: PRODUCT DATA WEB SERVICE CALL RESPONSE TYPE: " + inType.ToString() + ", EVENT: " + inEvent.ToString());
        if (inType == WsServiceType.GET_PRODUCT)
        {
            switch (inEvent)
            {
                case WsServiceEvent.COMPLETE:
                    // Any edits made to the default instance before this response arrives are
                    // discarded by this replacement.
                    mInstance = (ProductData)inObject;
                    if (mInstance != null)
                    {
                        Debug.Log("PRODUCT DATA RECEIVED:");
                        Debug.Log("------------> LASTSCENE: " + mInstance.LastScene);
                        Debug.Log("------------> PLAY THROUGH: " + mInstance.PlayThrough);
                        Debug.Log("------------> HELIUM SEQUENCE: " + mInstance.HeliumTankSequence);
                        Debug.Log("------------> UNLOCK HOUSE ITEMS: " + mInstance.UnlockHouseItems);
                        Debug.Log("------------> UNLOCK AVATAR ITEMS: " + mInstance.UnlockAvatarItems);
                        Debug.Log("------------> LEVEL: " + mInstance.Level);
                        Debug.Log("------------> MISSION: " + mInstance.Mission);
                        Debug.Log("------------> STEP: " + mInstance.Step);

                        // An empty or missing scene falls back to the same value InitDefault uses.
                        if ((mInstance.LastScene == null) || (mInstance.LastScene == ""))
                        {
                            mInstance.LastScene = "AvatarCreator";
                        }
                        
                        // The lists are rebuilt from the received arrays so later edits go through
                        // them. A null array becomes an empty list.
                        if (mInstance.Tutorials != null)
                        {
                            mTutorialsList = new List<string>(mInstance.Tutorials);
                        }
                        else
                        {
                            mTutorialsList = new List<string>();
                        }

                        if (mInstance.GameSatatusArray != null)
                        {
                            mGameSatatusList = new List<ProductDataGameSatatus>(mInstance.GameSatatusArray);
                        }
                        else
                        {
                            mGameSatatusList = new List<ProductDataGameSatatus>();
                        }
                    }
                    else
                    {
                        Debug.Log("WEB SERVICE CALL GetProductData RETURNED NO DATA!!!");
                        // Both the empty-data path and the error path end with fresh defaults,
                        // discarding edits made since Init.
                        InitDefault();
                    }
                    break;
                case WsServiceEvent.ERROR:
                    Debug.LogError("WEB SERVICE CALL GetProductData FAILED!!!");
                    InitDefault();
                    break;
            }
        }
    }

	/// <summary>
	/// Linear search of the task IDs. Returns false when there is no instance or no task array.
	/// </summary>
	public static bool TaskComplete(int inTaskID)
	{
        if (pIsReady)
        {
            if (mInstance.Tasks != null)
            {
                foreach (int val in mInstance.Tasks)
                {
                    if(val == inTaskID)
                    {
                        return true;
                    }
                }
            }
        }
		return false;
	}
	
	/// <summary>
	/// Appends the ID only if it is absent, and does not save. For example, Tasks {4, 7} with
	/// CompleteTask(9) gives {4, 7, 9}, while CompleteTask(7) leaves it unchanged.
	/// </summary>
	public static void CompleteTask(int inTaskID)
	{
        if (pIsReady)
        {
            if (mInstance.Tasks == null)
            {
                mInstance.Tasks = new int[1];
                mInstance.Tasks[0] = inTaskID;
            }
            else if (!TaskComplete(inTaskID))
            {
                int[] t = mInstance.Tasks;
                // Array.Resize allocates a new array and copies into it, so the result must be
                // assigned back to Tasks.
                System.Array.Resize<int>(ref t, t.Length + 1);
                t[t.Length - 1] = inTaskID;
                mInstance.Tasks = t;
            }
        }
	}
	
	/// <summary>
	/// Stores only 0 (reset) or 1, then saves. If the data is not ready, it logs and does nothing.
	/// </summary>
	public static void SetHeliumSequence(bool reset)
	{
		if (!pIsReady)
		{
			Debug.LogError("ERROR: ProductData not ready, SetHeliumSequence failed!!");
			return;	
		}

		if(reset)
		{
			mInstance.HeliumTankSequence = 0;
		}
		else
		{
			mInstance.HeliumTankSequence = 1;
		}
		Save();
	}

	/// <summary>
	/// Returns 0 when not ready, which looks the same as a reset sequence.
	/// </summary>
	public static int GetHeliumSequence()
	{
		if (!pIsReady)
		{
			Debug.LogError("ERROR: ProductData not ready, GetHeliumSequence failed!!");
			return 0;
		}

		return mInstance.HeliumTankSequence;
	}

    /// <summary>
    /// Same 0/1 pattern as the helium sequence, applied to UnlockAvatarItems, followed by an
    /// immediate save.
    /// </summary>
    public static void SetUnlockAvatarSequence(bool reset)
    {
        if (!pIsReady)
        {
            Debug.LogError("ERROR: ProductData not ready, SetUnlockSequence failed!!");
            return;
        }

        if (reset)
        {
            mInstance.UnlockAvatarItems = 0;
        }
        else
        {
            mInstance.UnlockAvatarItems = 1;
        }
        Save();
    }

    public static int GetUnlockAvatarSequence()
    {
        if (!pIsReady)
        {
            Debug.LogError("ERROR: ProductData not ready, GetUnlockSequence failed!!");
            return 0;
        }

        return mInstance.UnlockAvatarItems;
    }

    /// <summary>
    /// Same 0/1 pattern, applied to UnlockHouseItems, followed by an immediate save.
    /// </summary>
    public static void SetUnlockHouseSequence(bool reset)
    {
        if (!pIsReady)
        {
            Debug.LogError("ERROR: ProductData not ready, SetUnlockSequence failed!!");
            return;
        }

        if (reset)
        {
            mInstance.UnlockHouseItems = 0;
        }
        else
        {
            mInstance.UnlockHouseItems = 1;
        }
        Save();
    }

    public static int GetUnlockHouseSequence()
    {
        if (!pIsReady)
        {
            Debug.LogError("ERROR: ProductData not ready, GetUnlockSequence failed!!");
            return 0;
        }

        return mInstance.UnlockHouseItems;
    }

    /// <summary>
    /// Increments without any upper bound and saves. MAX_PLAY_THROUGH is not consulted here.
    /// </summary>
    public static void CompletePlayThrough()
    {
        if (!pIsReady)
        {
            Debug.LogError("ERROR: ProductData not ready, CompletePlayThrough failed!!");
            return;
        }
        
        mInstance.PlayThrough += 1;
        Save();
    }

    public static int GetPlayThroughCount()
    {
        if (!pIsReady)
        {
            Debug.LogError("ERROR: ProductData not ready, GetPlayThroughCount failed!!");
            return 0;
        }

        return mInstance.PlayThrough;
    }

    /// <summary>
    /// Returns the list count after adding, or -1 if the name is already present or the list is
    /// null. For example, {"a"} with "b" returns 2, while "a" returns -1.
    /// </summary>
    public static int AddTutorial(string tutName)
    {
        if ((!TutorialComplete(tutName)) && (mTutorialsList != null))
        {
            mTutorialsList.Add(tutName);
            Save();
            return mTutorialsList.Count;
        }
        return -1;
    }

    public static bool TutorialComplete(string tutName)
    {
        return ((mTutorialsList != null) && (mTutorialsList.Contains(tutName)));
    }

    /// <summary>
    /// Clears every recorded tutorial and saves the now empty list.
    /// </summary>
    public static void ResetTutorial()
    {
        mTutorialsList.Clear();
        Save();
    }

    /// <summary>
    /// The GameLevel 0 entry for a game carries its dollar-completion counter. A game with no such
    /// entry reports 0.
    /// </summary>
    public static int GetDollarCompletionStatus(int inGame)
    {
        if (mInstance == null)
        {
            Debug.LogWarning("GetDollarCompletionStatus failed.");
            return 0;
        }

        foreach (ProductDataGameSatatus stat in mGameSatatusList)
        {   
            if ((stat.GameName == inGame) && (stat.GameLevel == 0))
            {   
                return stat.DollarsCompletion;
            }
        }
        return 0;
    }

    /// <summary>
    /// Increments the counter on the game's level-0 entry. If there is none, one is added with both
    /// rewards NO_CHANGE. For example, with no entry for game 3 the result is a (3, 0) entry with
    /// DollarsCompletion 1.
    /// </summary>
    public static void SetDollarCompletionStatus(int inGame)
    {
        bool found = false;
        if (mInstance == null)
        {
            Debug.LogWarning("SetDollarCompletionStatus failed.");
            return;
        }

        foreach (ProductDataGameSatatus stat in mGameSatatusList)
        {
            if ((stat.GameName == inGame) && (stat.GameLevel == 0))
            {
                Debug.Log("COMPLETION IS " + stat.DollarsCompletion);
                // The status type is a class, so changing stat inside foreach updates the stored
                // list entry. The loop breaks right after Save.
                stat.DollarsCompletion += 1;
                Debug.Log("COMPLETION NOW IS " + stat.DollarsCompletion);
                found = true;
                Save();
                break;
            }
        }

        if (!found)
        {
            AddNewItem(inGame, 0, NO_CHANGE, NO_CHANGE);
            // AddNewItem has just appended the entry, so the last list element is the new one.
            mGameSatatusList[mGameSatatusList.Count - 1].DollarsCompletion += 1;
            Save();
        }
    }

    /// <summary>
    /// The stored reward is overwritten, but the totals are added to. Calling twice with 10 dollars
    /// leaves DollarReward at 10 and raises Dollars by 20. NO_CHANGE skips that reward on both
    /// sides.
    /// </summary>
    public static void SetGameRewardStatus(int inGame, int inLevel, int inDollars, int inGold)
    {
        Debug.Log("SET REWARD STATUS CALLED WITH mInstance = " + mInstance);
        if (mInstance == null)
        {
            Debug.LogWarning("SetGameRewardStatus failed.");
            return;
        }

        bool found = false;
        foreach (ProductDataGameSatatus stat in mGameSatatusList)
        {
            if ((stat.GameName == inGame) && (stat.GameLevel == inLevel))
            {
                if (inDollars != NO_CHANGE)
                {
                    stat.DollarReward = inDollars;
                    mInstance.Dollars += inDollars;
                }
                if (inGold != NO_CHANGE)
                {
                    stat.GoldReward = inGold;
                    mInstance.Gold += inGold;
                }
                Debug.Log("SAVE 1 CALLED");
                Save();
                found = true;
                break;
            }
        }

        if (!found)
        {
            // A new entry also adds any given rewards to the Dollars and Gold totals.
            AddNewItem(inGame, inLevel, inDollars, inGold);
            Debug.Log("SAVE 2 CALLED");
            Save();
        }
    }

    public static int GetGameRewardDollars(int inGame, int inLevel)
    {
        if (mInstance == null)
        {
            Debug.LogWarning("GetGameRewardDollars failed.");
            return 0;
        }

        foreach (ProductDataGameSatatus stat in mGameSatatusList)
        {   
            if ((stat.GameName == inGame) && (stat.GameLevel == inLevel))
            {   
                return stat.DollarReward;
            }
        }
        return 0;
    }

    public static int GetGameRewardGold(int inGame, int inLevel)
    {
        if (mInstance == null)
        {
            Debug.LogWarning("GetGameRewardGold failed.");
            return 0;
        }

        foreach (ProductDataGameSatatus stat in mGameSatatusList)
        {
            if ((stat.GameName == inGame) && (stat.GameLevel == inLevel))
            {
                return stat.GoldReward;
            }
        }
        return 0;
    }

    /// <summary>
    /// Starts from 0, so a game with no entries, or only level 0, returns 0.
    /// </summary>
    public static int GetHighestRewardLevel(int inGame)
    {
        if (mInstance == null)
        {
            Debug.LogWarning("GetHighestRewardLevel failed.");
            return 0;
        }

        int max = 0;
        foreach (ProductDataGameSatatus stat in mGameSatatusList)
        {
            if ((stat.GameName == inGame) && (stat.GameLevel > max))
            {
                max = stat.GameLevel;
            }
        }
        return max;
    }

    /// <summary>
    /// Does not save; the callers here save afterwards. A reward passed as NO_CHANGE stays 0 on the
    /// record and leaves the totals alone. The method needs mInstance and mGameSatatusList to be
    /// set.
    /// </summary>
    public static void AddNewItem(int inGame, int inLevel, int inDollars, int inGold)
    {
        ProductDataGameSatatus stat = new ProductDataGameSatatus();
        stat.GameName = inGame;
        stat.GameLevel = inLevel;
        if (inDollars != NO_CHANGE)
        {
            stat.DollarReward = inDollars;
            mInstance.Dollars += inDollars;
        }
        if (inGold != NO_CHANGE)
        {
            stat.GoldReward = inGold;
            mInstance.Gold += inGold;
        }
        mGameSatatusList.Add(stat);
    }

    public static int GetHeliumTanks()
    {
        if (mInstance == null)
        {
            Debug.LogWarning("GetHeliumTank failed.");
            return 0;
        }

        // Integer division by 50, then capped. For example, 275 dollars gives 5 and 800 dollars
        // gives 16, which is capped to 10.
        return (int)Mathf.Min(mInstance.Dollars / 50, END_GAME_HELIUM_TANK_COUNT);
    }
}
