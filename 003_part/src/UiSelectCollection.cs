/*
 * Runs the collection selection screen. Update fills the menu once, on the first frame that
 * FashionShowData exists. It adds one text item per collection name, each with sand-dollar
 * animations, an optional voice-over tooltip and a lock image on members-only collections.
 * Choosing an item through UiSelectCollectionMenu stores its name as the current collection and
 * enables Go. Go switches to the dressing room and Back exits the fashion show. Idle animations
 * start and stop with the screen's visibility.
 */
using System;

using UnityEngine;

public class UiSelectCollection : UiInterface {

    public GUISkin _Font;
    public AudioClip _NonMemberClip;
    public Texture _LockTexture;
    [NonSerialized]
    public UiSelectCollectionMenu mCollectionMenu;
   
    private UiItem mBackBtn;
    private UiItem mGoBtn;
    private bool mIsInitialized = false;
    public CoIdleManager mIdleManager;
	
	/// <summary>
	/// -1 means nothing is selected. The index survives a menu rebuild, so AddToCollectionsMenu can
	/// select the same entry again.
	/// </summary>
	private int mSelectedIndex = -1;
	
    public override void Initialize() 
    {
        base.Initialize();
        
		mBackBtn = FindItem("FsBackBtn");
		mGoBtn = FindItem("GoBtn");
		
		// The component is assumed present; StartIdles is called on it with no null check.
		mIdleManager = (CoIdleManager) GetComponent(typeof(CoIdleManager));
		mIdleManager.StartIdles();
    }
    	
	public void Start() {
		RsResourceManager.DestroyLoadScreen();
		
		// Go stays disabled until a collection is chosen.
		EnableCollectionsReadyBtn(false);
	}

	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);
		
		if (t)
		{
			mIdleManager.StartIdles();
		}
		else
		{
			mIdleManager.StopIdles();
		}
	}

    public override void ProcessClicked(UiItem item) 
    {
        if (item == mBackBtn) 
        {
            TutorialManager.StopTutorials();
            FashionShowMain.pInstance.ExitFashionShow();
        } 
        else if (item == mGoBtn)
        {
            SetVisibility(false);
            TutorialManager.StopTutorials();
			FashionShowMain.pInstance.pIsBackInMidGame = false;
            FashionShowMain.pInstance.pGameState = GameStates.DressingRoom;
        }
        base.ProcessClicked(item);
    }
	
    public void EnableCollectionsReadyBtn(bool isenabled) 
    {
		mGoBtn.SetDisabled(!isenabled);
    }
	
	public void SelectedMenu(UiItem item, int idx) 
	{
		mSelectedIndex = idx;
        // The item's name is the collection name, because AddToCollectionsMenu names each entry
        // after its text.
        FashionShowData.pInstance.pCurrentCollectionName = item.GetName();
		EnableCollectionsReadyBtn(true);
	}
	
	public void SelectedLockedMenu()
	{
		SnChannel.Play(_NonMemberClip, "VO_Pool", true);
	}

    public void AddToCollectionsMenu() 
    {
        if (mCollectionMenu != null) 
        {
			mCollectionMenu.ClearItems();
            string[] items = FashionShowData.pInstance.GetCollectionNames();
			
			int index = 0;
			
			if (FashionShowMain.pInstance.pRewardSystem != null)
			{
				FashionShowMain.pInstance.pRewardSystem.pCurrentActiveLesson = 0;
			}
			
            foreach (string item in items) 
			{
				UiText menuItem = (UiText) mCollectionMenu.AddItem(DuplicateItem("TxtCollection"));
                
				menuItem.SetVisibility(true);
                menuItem.SetText(item);
				menuItem.SetName(item);
				
				// index follows the order of the collection names, which is the index the reward
				// system counts dollars by.
				if(FashionShowMain.pInstance.pRewardSystem != null)
				{
					int numWDs = FashionShowMain.pInstance.pRewardSystem.GetWDCount(index);
					UiAnim2D wDResult = (UiAnim2D) menuItem.FindChildItem("AniSandDollarWhite");
					if (numWDs > 0) 
					{
						wDResult.Play((int)FashionShowMain.sDollarStates.NON_MT, 0, 1.0f);
					} 
					else 
					{
						wDResult.Play((int)FashionShowMain.sDollarStates.NORMAL, 0, 1.0f);
					}
					
					int numGDs = FashionShowMain.pInstance.pRewardSystem.GetGDCount(index);
					UiAnim2D gDResult = (UiAnim2D) menuItem.FindChildItem("AniSandDollarGold");
					if (numGDs > 0) 
					{
						gDResult.Play((int)FashionShowMain.sDollarStates.NON_MT, 0, 1.0f);	
					} 
					else 
					{
						gDResult.Play((int)FashionShowMain.sDollarStates.NORMAL, 0, 1.0f);
					}
				}
				
				// if available, make a voice over for this collection
				int collectionIndex = -1;

				// Only the first voice-over whose _VOName appears in the collection name is used.
				for (int i = 0; i < FashionShowMain.pInstance._CollectionVOs.Length; i++)
				{
					if (item.Contains(FashionShowMain.pInstance._CollectionVOs[i]._VOName) == true)
					{
						collectionIndex = i;
						break;
					}
				}
				
				if (collectionIndex >= 0)
				{
					menuItem.SetToolTip("", null, 0, 0, FashionShowMain.pInstance._CollectionVOs[collectionIndex]._AudioClip);
				}

				// Members-only collections get a non-interactive lock image at offset -234, scaled
				// to 0.8, unless gUnlockAll is set.
				if(FashionShowData.pInstance.isMembersOnly(item) && !UiSelectCollectionMenu.gUnlockAll)
				{
					UiItem mLockImage = new UiItem(_LockTexture, -234, 0, 0);
					mLockImage.SetCenterReg(true);
					mLockImage.SetScale(0.8f, 0.8f);
					menuItem.AddChildItem(mLockImage);
					mLockImage.SetInteractive(false);
				}
				
				// Reselects the earlier choice through the menu, so a locked entry plays the
				// non-member clip instead of being selected.
				if(mSelectedIndex == index)
				{
					mCollectionMenu.ProcessSelected(menuItem, index);
				}
				index++;
            }
        }
    }

    public override void Update() 
    {
        base.Update();
        if (FashionShowData.pInstance != null && !mIsInitialized) 
        {
		   mIsInitialized = true;
		   AddToCollectionsMenu();
        }
    }
}
