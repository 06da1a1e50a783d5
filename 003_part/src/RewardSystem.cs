/*
 * Keeps a LevelInfo per lesson with the reward counts earned so far, mirrors them to and from
 * ProductData under _GameID, and raises persistent flags that tell later scenes which reward
 * sequences to play. Initialize must be called before the count methods, because they read
 * mLevelInfo. The current lesson index picks both the inspector RewardLevelInfo entry and the
 * LevelInfo entry. SetRewardStatus uses the per-lesson done flags so each count is reported only
 * once.
 */
using UnityEngine;

public class RewardSystem : MonoBehaviour
{
	public RewardLevelInfo[] _RewardLevelInfo;
	
	public GameID _GameID = GameID.Balance;
	public static PersistBool mPlayEndGameScene = new PersistBool("Fu_mPlayEndGamesScene", false);
	public static PersistBool mPlayRewardSequence = new PersistBool("Fu_mPlayRewardSequence", false);
	public static PersistBool mPlayAvatarPartUnlockSequence = new PersistBool("Fu_mPlayAvatarPartUnlockSequence", false);
	public static PersistBool mPlayHousePartUnlockSequence = new PersistBool("Fu_mPlayHousePartUnlockSequence", false);
	// The tank count before the reward, from which the hub's helium dialog lights the new tanks.
	public static PersistInt mHeliumTanksBefore = new PersistInt("Fu_mHeliumTanksBefore", 0);
	
	private bool mLevelInfoSet = false;
	
	/// <summary>
	/// Index into both _RewardLevelInfo and mLevelInfo, used by GetRewardLevelInfo, GetLevelInfo
	/// and SetRewardStatus.
	/// </summary>
	private int mCurrentActiveLesson;
	private int mDifficultyLevel;
	
	private LevelInfo[] mLevelInfo = null;


	public int pCurrentDifficulty
	{
		get { return mDifficultyLevel; }
		set { mDifficultyLevel = value; }
	}
	
	public int pCurrentActiveLesson
	{
		get { return mCurrentActiveLesson; }
		set { mCurrentActiveLesson = value; }
	}
	
	public void Initialize(int numLessons)
	{
		//load the product data class
		if (ProductData.pIsReady == false)
		{
			ProductData.Init();
		}
		
		//init the reward info
		if(numLessons > 0 && !mLevelInfoSet)
		{
			mLevelInfo = new LevelInfo[numLessons];
			for(int i=0;i<numLessons;i++)
			{
				mLevelInfo[i] = new LevelInfo();
			}
			mLevelInfoSet = true;
		}
	}
	
	public RewardLevelInfo GetRewardLevelInfo()
	{
		if(mCurrentActiveLesson >= _RewardLevelInfo.Length)
		{
			Debug.LogError("ERROR: NO REWARD LEVEL INFO LESSION INDEX " + mCurrentActiveLesson.ToString() + " IS OUT OF RANGE!!");
			return null;
		}
		return _RewardLevelInfo[mCurrentActiveLesson];
	}
	
	public LevelInfo GetLevelInfo()
	{
		if(mCurrentActiveLesson >= mLevelInfo.Length)
		{
			Debug.LogError("ERROR: NO LEVEL INFO LESSION INDEX " + mCurrentActiveLesson.ToString() + " IS OUT OF RANGE!!");
			return null;
		}
		return mLevelInfo[mCurrentActiveLesson];
	}
	
	/// <summary>
	/// Sums _IncrSD over every configured lesson to give the most that can be earned;
	/// GetCurrentWDCount sums the earned counts in mLevelInfo instead.
	/// </summary>
	public int GetMaxWDCount()
	{
		int _val = 0;
		for(int i=0;i<_RewardLevelInfo.Length;i++)
		{
			_val += _RewardLevelInfo[i]._IncrSD;
		}
		return _val;
	}
	
	public int GetMaxGDCount()
	{
		int _val = 0;
		for(int i=0;i<_RewardLevelInfo.Length;i++)
		{
			_val += _RewardLevelInfo[i]._IncrGD;
		}
		return _val;
	}
	
	public int GetCurrentWDCount()
	{
		int _val = 0;
		for(int i=0;i<mLevelInfo.Length;i++)
		{
			_val += mLevelInfo[i].mNumWD;
		}
		return _val;
	}
	
	public int GetCurrentGDCount()
	{
		int _val = 0;
		for(int i=0;i<mLevelInfo.Length;i++)
		{
			_val += mLevelInfo[i].mNumGD;
		}
		return _val;
	}
	
	public void SetName(int lesson, string lessonName)
	{
		if(lesson >= _RewardLevelInfo.Length)
		{
			Debug.LogError("ERROR: NO REWARD LEVEL INFO LESSION INDEX " + lesson.ToString() + " IS OUT OF RANGE!!");
			return;
		}
		_RewardLevelInfo[lesson]._Name = lessonName;
	}
	
	public void SetRewardStatus()
	{
		//no rewards are saved in online mode
		if (WiiFrameUpdate.pGameMode == GameMode.eOnline)		
		{
			return; 
		}		
		
		// Tank count before reporting, compared afterwards to detect that ProductData granted new
		// tanks.
		int _val = ProductData.GetHeliumTanks(); 
		Debug.Log("Saving dollar info " + _GameID + " - " + mCurrentActiveLesson + " - " + mLevelInfo[mCurrentActiveLesson].mNumWD + " - " + mLevelInfo[mCurrentActiveLesson].mNumGD);
		// -1 is passed in place of a count whose increment was already reported for this lesson.
		int numWD = -1;
		int numGD = -1;
		if(mLevelInfo[mCurrentActiveLesson].mWDIncrDone == false)
		{
			numWD = mLevelInfo[mCurrentActiveLesson].mNumWD;
		}
		if(mLevelInfo[mCurrentActiveLesson].mGDIncrDone == false)
		{
			numGD = mLevelInfo[mCurrentActiveLesson].mNumGD;
		}
		
		Debug.Log("Count " + numWD + " - " + numGD);

		ProductData.SetGameRewardStatus((int)_GameID, mCurrentActiveLesson, numWD, numGD);
		Debug.Log("Info " + mLevelInfo[mCurrentActiveLesson].mNumWD + " - " + mLevelInfo[mCurrentActiveLesson].mWDIncrDone);
		// Because the done flag is set only after the report, a second call for the same lesson
		// sends -1 for that count; a count of 0 stays unmarked and is sent again.
		if(mLevelInfo[mCurrentActiveLesson].mNumWD>0 && mLevelInfo[mCurrentActiveLesson].mWDIncrDone == false)
		{
			Debug.Log("Incement done for wd");
			mLevelInfo[mCurrentActiveLesson].mWDIncrDone = true;
		}
		
		if(mLevelInfo[mCurrentActiveLesson].mNumGD>0 && mLevelInfo[mCurrentActiveLesson].mGDIncrDone == false)
		{
			Debug.Log("Increment done for gd");
			mLevelInfo[mCurrentActiveLesson].mGDIncrDone = true;
		}
		
		//if the tanks are incremented play the reward sequence
		if(_val != ProductData.GetHeliumTanks())
		{
			mPlayRewardSequence.pValue = true;
			mHeliumTanksBefore.pValue = _val;
			ProductData.SetHeliumSequence(false);
			Debug.Log("PLAY REWARD SEQUENCE IS TRUE");
			
			// The end game scene plays when the first play-through reaches 10 or more tanks; the
			// play-through is then completed and saved.
			if(ProductData.GetPlayThroughCount()==0 && ProductData.GetHeliumTanks()>=10)
			{
				Debug.Log("PLAY THROUGH COMPLETE DONE");
				mPlayEndGameScene.pValue = true;
				ProductData.CompletePlayThrough();
				ProductData.Save();
			}
		
		}
	}
	
	public int GetWDCount(int lesson)
	{
		// Reads the stored count for the lesson and copies it into mLevelInfo, marking it done
		// when above 0 so SetRewardStatus will not report it again; lessons past the array are
		// only read.
		int numWD = ProductData.GetGameRewardDollars((int)_GameID, lesson);
		if(mLevelInfo != null)
		{
			if(lesson<mLevelInfo.Length)
			{
				mLevelInfo[lesson].mNumWD = numWD;
				if(mLevelInfo[lesson].mNumWD>0 && mLevelInfo[lesson].mWDIncrDone == false)
				{
					mLevelInfo[lesson].mWDIncrDone = true;
				}
			}
		}
		return numWD;
	}
	
	public int GetGDCount(int lesson)
	{
		// Same as GetWDCount, for the gold count.
		int numGD = ProductData.GetGameRewardGold((int)_GameID, lesson);
		if(mLevelInfo!=null)
		{
			if(lesson<mLevelInfo.Length)
			{
				mLevelInfo[lesson].mNumGD = numGD;
				if(mLevelInfo[lesson].mNumGD>0 && mLevelInfo[lesson].mGDIncrDone == false)
				{
					mLevelInfo[lesson].mGDIncrDone = true;
				}
			}
		}
		return numGD;
	}
	
	public static void ResetRewardSystem()
	{
		// Clears the four sequence flags; mHeliumTanksBefore keeps its value.
		mPlayEndGameScene.pValue = false;
		mPlayRewardSequence.pValue = false;
		mPlayAvatarPartUnlockSequence.pValue = false;
		mPlayHousePartUnlockSequence.pValue = false;
	}
}
