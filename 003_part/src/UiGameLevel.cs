/*
 * Drives a level-select screen of LEVEL_COUNT entries. UiGameLevelMenu's Start calls
 * InitializeMenuItems, which clones a template row for each level and then sets every row's white
 * and gold sand-dollar animations from the RewardSystem counts. On OK, the level number is read
 * back from the selected row's text and sent to the game manager object. On Back, the time scale
 * is restored and the previous level is loaded. mLastSelectedLevel holds the zero-based index of
 * the last choice, so the selection is restored when the screen is refreshed.
 */
using UnityEngine;

public class UiGameLevel : UiInterface
{
	public const int LEVEL_COUNT = 30;

	//-----------------------------------------------------------------------------
	public GameObject _GameManagerObject;
	public string	_LoadLevel = null;
	public string	_LoadLevelMarker = null;
	/// <summary>
	/// Indexed by level in InitializeMenuItems, so it needs at least LEVEL_COUNT clips.
	/// </summary>
	public AudioClip[] _RollOverVOs;
	
	//-----------------------------------------------------------------------------
	// Member Data
	//-----------------------------------------------------------------------------	
	private UiGameLevelMenu mMenu;	
	private RewardSystem mRewardSystemScript = null;
	[System.NonSerialized]
	public int mLastSelectedLevel = 0;

	//-----------------------------------------------------------------------------
	// Methods
	//-----------------------------------------------------------------------------	
	public override void Initialize()
	{
		base.Initialize();
		
		if( _LoadLevel == null || _LoadLevel == "" )
		{
			Debug.LogError("_LoadLevel not set!");
		}
		
		if( _LoadLevelMarker == null || _LoadLevelMarker == "" )
		{
			Debug.LogError("_LoadLevelMarker not set!");
		}
		
		mLastSelectedLevel = 0;
	}

	//-----------------------------------------------------------------------------
	void OnEnable()
	{
		// mMenu is only set in Start, which Unity runs after the first OnEnable, so that first
		// enable skips the refresh and InitializeMenuItems builds the rows instead.
		if(mMenu)
			UpdateLevelMenuItems();
	}
	//-----------------------------------------------------------------------------
	public override void Start()
	{
		base.Start();
		
		if( _GameManagerObject == null )
		{
			Debug.LogError("No _GameManagerObject was set!");			
		}
		
		mMenu = (UiGameLevelMenu)gameObject.GetComponent("UiGameLevelMenu");
		if(mMenu == null)
		{
			Debug.LogError("No UiGameLevelMenu to use with UiGameLevel");
		}
		
		mRewardSystemScript = (RewardSystem)GameObject.Find("PfRewardSystem").GetComponent("RewardSystem");
		if(mRewardSystemScript == null)
		{
			Debug.LogError("No PfRewardSystem to use with UiGameLevel");
		}
		// Sizes the reward data for LEVEL_COUNT levels, so the per-level counts can be queried for
		// indexes 0 to 29.
		mRewardSystemScript.Initialize(LEVEL_COUNT);
		
		AvAvatar.pObject.active = false;
		RsResourceManager.DestroyLoadScreen();
	}
	
	//-----------------------------------------------------------------------------	
	public void SetSelectedItem(int iIndex)
	{
		// Indexes outside the menu are ignored and leave the current selection as it is.
		if(mMenu && iIndex >= 0 && iIndex < mMenu.GetItemCount())
		{
			UiItem item = mMenu.FindItemAt(iIndex);
			if(item != null)
				mMenu.SetSelectedItem(mMenu.FindItemAt(iIndex));
		}
	}
	
	//-----------------------------------------------------------------------------	
	public void InitializeMenuItems()
	{
		UiItem item = null;
		mMenu.ClearItems();
		for( int index = 0; index < LEVEL_COUNT; index++ )
		{
			item = mMenu.DuplicateItem("TxtMissionName");
			// The two-digit form, such as "Level 07", is what GetLevelNumber parses back from the
			// last two characters.
			item.SetText("Level " + (index + 1).ToString("D2"));
			item.SetVisibility(true);
			item.SetToolTipSound(_RollOverVOs[index], "VO_Pool", -5);
			mMenu.AddItem(item);
		}
		
		UpdateLevelMenuItems();
	}

	//-----------------------------------------------------------------------------	
	private void UpdateLevelMenuItems()
	{
		// Assumes menu positions 0 to LEVEL_COUNT-1 hold the levels in order, as
		// InitializeMenuItems adds them.
		for( int index = 0; index < LEVEL_COUNT; index++ )
		{
			UiItem item = mMenu.FindItemAt(index);
			item.Enable();

			bool hasSandDollarWhite = mRewardSystemScript.GetWDCount(index) > 0;
			UiAnim2D whiteDollarUiItem = (UiAnim2D)item.FindChildItem("AniSandDollarWhite");
			// Plays animation 1 when the level has at least one white sand dollar, otherwise
			// animation 0; gold below works the same way.
			if(hasSandDollarWhite)
				whiteDollarUiItem.Play(1);
			else
				whiteDollarUiItem.Play(0);
			
			bool hasSandDollarGold = mRewardSystemScript.GetGDCount(index) > 0;
			UiAnim2D goldDollarUiItem = (UiAnim2D)item.FindChildItem("AniSandDollarGold");
			if(hasSandDollarGold)
				goldDollarUiItem.Play(1);
			else
				goldDollarUiItem.Play(0);
		}
		
		SetSelectedItem(mLastSelectedLevel);
	}

	//-----------------------------------------------------------------------------	
	private int GetLevelNumber(UiItem iItem)
	{
		if(iItem == null)
			return -1;
		
		string levelItemText = iItem.GetText();
		// "Level 07" gives "07" and then 7, a one-based number.
		string levelText = levelItemText.Substring(levelItemText.Length-2, 2);
		int levelNum = int.Parse(levelText);
		
		return levelNum;
	}
	
	//-----------------------------------------------------------------------------	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		switch(item.GetName())
		{
		case "OKBtn":
		{
			UiItem selItem = mMenu.GetSelectedItem();	
			if(selItem != null)
			{
				int levelNum = GetLevelNumber(selItem);
				// Stored zero-based, so level 7 becomes index 6, which SetSelectedItem restores
				// later.
				mLastSelectedLevel = levelNum - 1;

				// Disabled before the message so this screen stops handling updates;
				// DontRequireReceiver means no error is raised if nothing handles OnLevelSelected.
				enabled = false;
				_GameManagerObject.SendMessage("OnLevelSelected", levelNum, SendMessageOptions.DontRequireReceiver);
			}
		}
			break;
			
		case "BackBtn":
		{
			// Undoes a paused time scale so the level that loads next is not frozen.
			if(Time.timeScale == 0.0f)
				Time.timeScale = 1.0f;
			
			AvAvatar.SetActive(false);

			enabled = false;
			
			// Returning to _LoadLevel places the avatar at _LoadLevelMarker; any other previous
			// level reloads without setting a start location.
			if(_LoadLevel == RsResourceManager.pLastLevel)
			{
				AvAvatar.pStartLocation = _LoadLevelMarker;
				RsResourceManager.LoadLevel(_LoadLevel);
			}
			else
			{
				RsResourceManager.LoadLevel(RsResourceManager.pLastLevel);
			}
		}
			break;
		}
	}
}
