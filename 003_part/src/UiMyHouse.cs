/*
 * Runs the house editing screen. Initialize wires the part menu, idle manager and buttons, then
 * opens the first part category. The first Update after entry switches to the house camera, hides
 * the avatar and starts music and tutorials. Clicks pick a part type or a form, style, skin, trim
 * or glass category through mPartMenu, with mSelectedType shared between them. Back either reloads
 * the previous level or hides this screen and resets mCameraSwitched so the next Update sets up
 * again.
 */
using UnityEngine;

public class UiMyHouse : UiInterface
{
	public GameObject _Camera;
	public MyHouse _MyHouse;
	public TextAsset _TutorialTextAsset;
	public HousePartMenuData[] _HousePartMenuData;
	bool mCameraSwitched;

	// new content
	public AudioClip _NewContent;

	public int mGoodJobTimer;
	public AudioClip[] _GoodJob;

	public string GetPartTypeString() 
	{
		return mSelectedType.ToString();
	}

	public override void Initialize()
	{
		base.Initialize();
		
		// The static copy lets code without an instance reference reach the lock texture.
		_LockTextureStatic = _LockTexture;

		// open up all house parts
		if (ProductStartup._ResMenuCheat &&
			Input.GetKey("space"))
		{
			// This happens only when the cheat flag is set and space is held during Initialize.
			HouseItemData._UnlockAll = true;
			Debug.LogError("All house parts unlocked");
		}

        mLoadingItem = UiCursorManager.pCursorManager.DuplicateItem("Loading");
        mLoadingItem.SetCenterReg(true);
        mLoadingItem.SetVisibility(false);
        mLoadingItem.SetPosition(260, 320);
        mLoadingItem.SetScale(2, 2);
        mLoadingItem.SetInteractive(false);
        AddItem(mLoadingItem);

		mPartMenu = (UiMyHouseMenu)gameObject.GetComponent("UiMyHouseMenu");
		mPartMenu.mMainUI = this;

		mIdleMgr = (CoIdleManager)gameObject.GetComponent("CoIdleManager");
		mIdleMgr.StartIdles();

		// Every button name must resolve, because UpdateButtonStates calls SetDisabled on each
		// mBtnItem.
		foreach (HousePartMenuData data in _HousePartMenuData)
		{
			data.mBtnItem = FindItem(data._ButtonName);
		}

		mStyleBtn = (UiButton)FindItem("BtnMhStyle");
		mSkinBtn = FindItem("BtnMhWallPaper");
		mTrimBtn = FindItem("BtnMhTrim");
		mGlassBtn = FindItem("BtnMhGlass");
		mGoodJobTimer = Random.Range(0, 3);

		// _HousePartMenuData needs at least one entry. mCameraSwitched is still false here, so
		// this first selection starts no per-part tutorial.
		SelectPartMenu(_HousePartMenuData[0]);
	}
	
	public void FormSelected(bool t)
	{
		mStyleBtn.SetDisabled(!t);
	}
	
	public override void SelectMenu(UiMenu menu)
	{

	}

	public void UpdateButtonStates(bool showAll)
	{
		foreach (HousePartMenuData data in _HousePartMenuData)
		{
			if (showAll)
			{
				data.mBtnItem.SetDisabled(false);
			}
			else
			{
				// With Roof selected, only the Roof button is disabled and the other part buttons
				// are enabled.
				data.mBtnItem.SetDisabled(data.mPartType == mSelectedType);
			}
		}
	}

	public void SelectedTabPart(Transform t)
	{
		for (int i = 0; i < _MyHouse.mUserParts.Length; i++)
		{
			if (_MyHouse.mUserParts[i].mPart == t)
			{
				// If several entries share the part's type, the last one ends up selected.
				foreach (HousePartMenuData data in _HousePartMenuData)
				{
					if (_MyHouse.mUserParts[i].mType == data.mPartType)
					{
						SelectPartMenu(data);
					}
				}
			}
		}
	}

	public void SelectPartMenu(HousePartMenuData pData)
	{
		// Opening a part always returns to the FORM category with the style button disabled until
		// FormSelected(true).
		FormSelected(false);
		mPartMenu.SetVisibility(true);
		mSelectedType = pData.mPartType;
		mPartMenu.ChangeCategory(pData.mPartType, MyHouseMenuType.FORM, false);
		UpdateButtonStates(false);
		if (pData._StyleSkin != null)
		{
			mStyleBtn.SetSkin(pData._StyleSkin);
		}

		if (mCameraSwitched &&
			pData._TutorialTableName.Length > 0)
		{
			TutorialManager.StartTutorial(_TutorialTextAsset, pData._TutorialTableName,
				true,
				(uint)(TutorialFlags.TutorialTypeImportant));
		}
	}

	public override void Update()
	{
		// This block runs on the first frame after entering and again after Back clears the flag.
		if (!mCameraSwitched)
		{
			mCameraSwitched = true;
			_Camera.gameObject.SetActiveRecursively(true);
            AvAvatar.SetActive(false);
			UiCursorManager.SetDefaultCursor("Arrow", true);

			bool bNewContent = false;

			// play vo's once
			if (bNewContent)
			{
				SnChannel.Play(_NewContent,"VO_Pool",false,null);
			}
			UiInterface.MarkInputProcessed(); // clears button when exiting
			Input.ResetInputAxes();
			SnChannel.Play(_Music, "Music_Pool", false, null);
			
			// The revisit tutorial is tried only when the first-time tutorial does not start.
			if (!TutorialManager.StartTutorial(_TutorialTextAsset, "tnMyHouseFirstTime",
				true,
				(uint)(TutorialFlags.TutorialTypeImportant)))
			{
				TutorialManager.StartTutorial(_TutorialTextAsset, "tnMyHouseRevisit",
					false,
					(uint)(TutorialFlags.TutorialTypeImportant));
			}

			// The tree house UI stays disabled while this screen is open and is re-enabled by
			// Back.
			UiTreeHouseMain treeMain = (UiTreeHouseMain)_MyHouse.gameObject.GetComponent("UiTreeHouseMain");
			treeMain.enabled = false;
		}

		base.Update();
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);

		// check if its a part button
		for (int i = 0; i < _HousePartMenuData.Length; i++)
		{
			// A part button match returns early, skipping the category checks below.
			if (_HousePartMenuData[i].mBtnItem == item)
			{
				SelectPartMenu(_HousePartMenuData[i]);
				return;
			}			
		}	

		if (item == mStyleBtn)
		{
			mPartMenu.ChangeCategory(mSelectedType, MyHouseMenuType.STYLE, false);
			UpdateButtonStates(true);
		}
		else if (item == mSkinBtn)
		{
			TutorialManager.StartTutorial(_TutorialTextAsset, "tnMyHouseBtnMhWallpaper",
				true,
				(uint)(TutorialFlags.TutorialTypeImportant));
			mPartMenu.ChangeCategory(mSelectedType, MyHouseMenuType.Skin, false);
			UpdateButtonStates(true);
			// Skin, trim and glass all disable the style button, while UpdateButtonStates(true)
			// makes every part button available again.
			mStyleBtn.Disable();
		}
		else if (item == mTrimBtn)
		{
			TutorialManager.StartTutorial(_TutorialTextAsset, "tnMyHouseBtnMhTrim",
				true,
				(uint)(TutorialFlags.TutorialTypeImportant));
			mPartMenu.ChangeCategory(mSelectedType, MyHouseMenuType.Trim, false);
			UpdateButtonStates(true);
			mStyleBtn.Disable();
		}
		else if (item == mGlassBtn)
		{
			TutorialManager.StartTutorial(_TutorialTextAsset, "tnMyHouseBtnMhGlass",
				true,
				(uint)(TutorialFlags.TutorialTypeImportant));
			mPartMenu.ChangeCategory(mSelectedType, MyHouseMenuType.Glass, false);
			UpdateButtonStates(true);
			mStyleBtn.Disable();
		}
		else if (item.GetName() == "BtnMhBack")
		{			
			UiTreeHouseMain treeMain = (UiTreeHouseMain)_MyHouse.gameObject.GetComponent("UiTreeHouseMain");
			treeMain.enabled = true;

			SnChannel.StopPool("Music_Pool");
			TutorialManager.StopTutorials();
			SnChannel.StopPool("VO_Pool");

			// House data is written back only when the house reports changes.
			if (_MyHouse != null &&
				_MyHouse.mModified)
			{
				_MyHouse.UpdateHouseData();
			}

			// When the screen was opened by a level load, that request is cleared and the previous
			// level reloads. Otherwise the entry is undone in place, and the exit marker must
			// exist for the avatar to be moved there.
			if (CoCommonLevel._ActivateObjectOnLoad == "pfMyHouse")
			{
				CoCommonLevel._ActivateObjectOnLoad = null;
				AvAvatar.pStartLocation = "PfMarker_TiModuleExit";
				RsResourceManager.LoadLevel(RsResourceManager.pLastLevel);
				this.enabled = false;
			}
			else
			{
				mCameraSwitched = false;
				_Camera.gameObject.SetActiveRecursively(false);
				AvAvatar.SetActive(true);
				
				gameObject.active = false;
				UiCursorManager.SetDefaultCursor("Arrow", true);
				
				GameObject markerGo = GameObject.Find("PfMarker_ThMyHouseExit");
				AvAvatar.SetPosition(markerGo.transform);
				ObHouseClickable._PropToRoot = true;
				
				UiInterface.MarkInputProcessed(); // clears button when exiting
				Input.ResetInputAxes();
			}
		}
		else if (item.GetName() == "BtnMhHelp")
		{
			mIdleMgr.OnIdlePlay();
		}
	}
	
	private CoIdleManager mIdleMgr;
	private UiButton mStyleBtn;
	private UiItem mSkinBtn;
	private UiItem mTrimBtn;
	private UiItem mGlassBtn;
	public UiItem mLoadingItem;
	public UiMyHouseMenu mPartMenu;

	// music
	public AudioClip _Music;
	public AudioClip _LockedVO;
	/// <summary>
	/// Reads the unlock level for the item id from the "House" unlock table.
	/// </summary>
	public static int GetItemUnlockLevel(int itemID)
	{
		return UnlockTables.GetUnlockLevel("House", itemID);
		
	}	
	public Texture _LockTexture;
	static public Texture _LockTextureStatic;
	/// <summary>
	/// Initialize replaces this default with the first menu entry's type.
	/// </summary>
	public HousePartType mSelectedType = HousePartType.Roof;
}
