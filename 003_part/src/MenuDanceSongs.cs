/*
 * Builds the song menu from dance table data. Start reads each DanceDataInfo from "DanceTableInfo"
 * and turns every Entry into an NS_Dance move with an end move appended. It stores the moves per
 * song and difficulty, sets the static mDanceDataLoaded flag that AvatarDancer waits on, tells the
 * main camera, and destroys the data object. MenuUpdate fills the menu once NS_Dance has songs.
 * Selecting a song always notifies the camera, but only an unlocked song is highlighted and
 * selected.
 */
using UnityEngine;

[System.Serializable]
public class SongVOMap
{
    public AudioClip _Clip;
    public string _Name;
}

public class MenuDanceSongs : UiMenu
{
	private GameObject mDanceUiObj;
	public GUISkin _TextSkin;
	private bool mMenuInitialize = false; 
	public SongVOMap[] _SoundTable;  
    public static bool mDanceDataLoaded = false;
    UiDanceMain mMain;
	public override void Initialize(UiInterface parentInt)
	{	
		base.Initialize(parentInt);
		mDanceUiObj = GameObject.Find("Main Camera");
        // The parent interface must be a UiDanceMain, or the cast throws. mMain supplies the
        // button template in PopulateMenu.
        mMain = (UiDanceMain)parentInt;
	}

	public override void Start()
	{
		base.Start();
		// The static flag is cleared so it reads false until all tables below are converted.
		mDanceDataLoaded = false;
		GameObject obj = GameObject.Find("DanceTableInfo");
        if (obj == null)
        {
            Debug.LogError("=============== Dance data not found ==========================");
            return;
        }
		DanceTableData mData = (DanceTableData)obj.GetComponent(typeof(DanceTableData));
        if (mData == null)
        {
            Debug.LogError("<DanceTableData> Script is not attached!!");
            return;
        }
		foreach (DanceDataInfo info in mData._DanceTableData)
        {
            // AddDance returns the song index used by every following setter. The difficulty picks
            // which slot within that song gets the view time and moves.
            int index = NS_Dance.AddDance(info._SongName);
            int difficultyLevel = info._DifficultyLevel;
            NS_Dance.SetDanceDisplayName(index, info._DisplayName);
            NS_Dance.SetUnlock(index, info._Unlock);
            NS_Dance.SetDanceViewTime(index, difficultyLevel, info._ViewTime);
            int entryNum = info._DanceMoves.Length;
            // One extra slot holds the end move. Example: moves at 100, 200 and 300 with a view
            // time of 50 give four codes, the last an end at 350. With no moves the loop never
            // runs, and the single slot is left at 0.
            int[] mDanceMove = new int[entryNum + 1];
            for (int i = 0; i < entryNum; i++)
            {
                Entry entry = info._DanceMoves[i];
                bool animationSelected = false;
                // ANIMATION keeps the "none" marker and passes its animation name. Every other
                // type passes an empty name.
                int type = NS_Dance.dance_key_marker_none;
                switch (entry._Type)
                {
                    case EntryType.UP:
                        type = NS_Dance.dance_key_marker_up;
                        break;
                    case EntryType.DOWN:
                        type = NS_Dance.dance_key_marker_down;
                        break;
                    case EntryType.LEFT:
                        type = NS_Dance.dance_key_marker_left;
                        break;
                    case EntryType.RIGHT:
                        type = NS_Dance.dance_key_marker_right;
                        break;
                    case EntryType.START_UP:
                        type = NS_Dance.dance_key_marker_upS;
                        break;
                    case EntryType.START_DOWN:
                        type = NS_Dance.dance_key_marker_downS;
                        break;
                    case EntryType.START_LEFT:
                        type = NS_Dance.dance_key_marker_leftS;
                        break;
                    case EntryType.START_RIGHT:
                        type = NS_Dance.dance_key_marker_rightS;
                        break;
                    case EntryType.END_UP:
                        type = NS_Dance.dance_key_marker_upE;
                        break;
                    case EntryType.END_DOWN:
                        type = NS_Dance.dance_key_marker_downE;
                        break;
                    case EntryType.END_LEFT:
                        type = NS_Dance.dance_key_marker_leftE;
                        break;
                    case EntryType.END_RIGHT:
                        type = NS_Dance.dance_key_marker_rightE;
                        break;
                    case EntryType.ANIMATION:
                        animationSelected = true;
                        break;
                }
                mDanceMove[i] = NS_Dance.MakeDanceMove(entry._Time, type, animationSelected ? entry._Animation : "");
                if (i == entryNum - 1)
                {
                    // Add the end move;
                    int endTime = entry._Time + NS_Dance.GetDanceViewTime(index, difficultyLevel);
                    mDanceMove[i + 1] = NS_Dance.MakeDanceEnd(endTime);
                }
            }
            NS_Dance.SetDanceData(index, difficultyLevel, mDanceMove);
        }
        mDanceDataLoaded = true;
		GameObject mainCam = GameObject.Find("Main Camera");
		mainCam.SendMessage("OnDanceTableReady");
		// Runs only after every table is copied into NS_Dance.
		Destroy(obj);
	}
    
	//Selection on the first button
    public override void ProcessSelected(UiItem item, int idx)
    {
        // The camera is told before the unlock check, so a locked song still reports the selection
        // but stays unhighlighted and unselected.
        mDanceUiObj.SendMessage("OnSelectSong", idx);
        bool unLock = NS_Dance.GetUnlock(idx);
		if(!unLock)
			return;
		if(mSelectedItem != null)
		   mSelectedItem.SetBlendColor(Color.white);

		base.ProcessSelected(item, idx);
		item.SetBlendColor(Color.yellow);
    }

	public override void MenuUpdate()
	{
		if (!_Visible)
			return;

		// This code is in here in case the data somehow hasn't been loaded yet
		if (!mMenuInitialize && NS_Dance.GetDanceCount() > 0)
		{
			// The flag makes this happen once, on the first visible frame with at least one song.
			mMenuInitialize = true;			
			PopulateMenu();
            mDanceUiObj.SendMessage("RetrieveRewards");
		}
		base.MenuUpdate();
	}

	public void PopulateMenu()
	{	
		int songCount = NS_Dance.GetDanceCount();

		for (int i = 0; i < songCount; i++)
		{
			bool mUnLock = NS_Dance.GetUnlock(i);
			string displayName = NS_Dance.GetDanceDisplayName(i);
		    AudioClip clip = null;
		    // The loop does not stop at a match, so the last entry with that name wins.
		    foreach (SongVOMap song in _SoundTable)
		    {
		        if(song._Name == displayName)
				{
                    clip = song._Clip;
				}
		    }
            // Each button is a copy of the "BtnSong" template, named and labelled with the display
            // name.
            UiText copy = (UiText)mMain.DuplicateItem("BtnSong");
            copy.SetVisibility(true);
            copy.SetText(displayName);
            copy.SetName(displayName);
            AddItem(copy);
			if(clip!=null)
               copy.SetToolTipSound(clip, "VO_Pool", 0);  
			else
				Debug.LogError("="+displayName+"=");
		}
		// The first song is selected through the base class directly, skipping the unlock check
		// and camera message. MenuUpdate calls this only once there is at least one song.
		base.ProcessSelected(mItems[0], 0);
	}

    //Hack to unselect tabs
    public void unselectSong(int currSongIndex)
    {
        // Only the colour is reset; mSelectedItem is left unchanged.
        mItems[currSongIndex].SetBlendColor(Color.white);
	}
}
