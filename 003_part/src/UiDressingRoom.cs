/*
 * Runs the dressing-room screen. Start picks the store ID and item-store XML for the current
 * collection, loads the store data and calls Initialize, which resets the avatar, assignment text
 * and tutorial. Each frame, Update records the shown variation per part type in mAvatarPartMenu,
 * plays the assignment voice-over once a tutorial ends, and re-enables the buttons when
 * AvPartAssets stops loading. The runway button scores each recorded item against the current
 * assignment's categories and attributes and writes the per-part scores and a percentage onto the
 * avatar. The part, runway and back buttons stay disabled while assets load.
 */
using System;
using System.Collections;

using UnityEngine;

public class UiDressingRoom : UiAVCreator 
{
	public AudioClip[] _LongIntroVOs;
	public AudioClip[] _ShortIntroVOs;
	
	private UiButton RunwayBtn;
	
	private UiButton BtnPants;
	private UiButton BtnTops;
	private UiButton BtnFeet;
	private UiButton BtnHat;
	
	private UiButton BtnBack;
	
	private UiItem LoadingWheel;
	
	private UiItem AssignmentArea;
	
	private bool mIsInitialized = false;
	private bool mIsAssetBundlesLoaded = false;
	
	private string mTutorialPlaying;
	
	private UiAVMenuHats mUiAVMenuHats;
	
	private UiAVMenuLegs mUiAVMenuLegs;

	private UiAVMenuTops mUiAVMenuTops;

	private UiAVMenuShoes mUiAVMenuShoes;
	
	/// <summary>
	/// Maps a part type ("Top", "Legs", "Feet", "Hat" or "NONE") to the store item last shown for
	/// it; ComputePlayerScore reads it.
	/// </summary>
	private Hashtable mAvatarPartMenu = new Hashtable();
	
	private AudioClip mCurrentPlayingAssignmentVOClip = null;
	
	public TextAsset[] _ItemStoreXMLArray;
		
	void OnEnable() 
	{
		if (mIdleManager != null) {
			mIdleManager.StartIdles();
		}
	}

	void OnDisable() 
	{
		if (mIdleManager != null) {
			mIdleManager.StopIdles();
		}
	}

    public override void Start() 
	{
		// Both inherited fields are set from the current collection before base.Start() runs, so
		// they are already in place when it does.
		_StoreIDs[0] = FashionShowData.pInstance.GetStoreID(FashionShowData.pInstance.pCurrentCollectionName);
		
		_AvatarPartsTable = _ItemStoreXMLArray[FashionShowData.pInstance.pCurrentCollectionIndex];
		
		base.Start();
		
		// This is a static flag, so it affects every UiAVMenu and not just this screen's menus.
		UiAVMenu._UnlockAll = true;
		
		Debug.Log("All avatar parts unlocked");
		
		RunwayBtn = (UiButton)FindItem("RunwayBtn");
		
		BtnPants = (UiButton)FindItem("BtnAmPants");
		
		BtnFeet = (UiButton)FindItem("BtnAmShoes");
		
		BtnTops = (UiButton)FindItem("BtnAmTop");
		
		BtnHat = (UiButton)FindItem("BtnAmHats");
		
		AssignmentArea = FindItem("AssignmentArea");
		
		BtnBack = (UiButton) FindItem("FsBackBtn");
		
		mUiAVMenuHats = GetComponent(typeof(UiAVMenuHats)) as UiAVMenuHats;
		mUiAVMenuLegs = GetComponent(typeof(UiAVMenuLegs)) as UiAVMenuLegs;
		mUiAVMenuTops = GetComponent(typeof(UiAVMenuTops)) as UiAVMenuTops;
		mUiAVMenuShoes = GetComponent(typeof(UiAVMenuShoes)) as UiAVMenuShoes;
		
		// Initialize returns at once while this flag is false, so the flag must be set first;
		// earlier calls do nothing because the buttons and menus are not yet found.
		mIsInitialized = true;
		
		Initialize();
		
		UiCursorManager.SetCursor("Loading", true);
		
		// The same array slot was already used for _AvatarPartsTable. A null slot skips the store
		// load and only logs it; an index past the array's end throws.
		if (_ItemStoreXMLArray[FashionShowData.pInstance.pCurrentCollectionIndex] != null)
		{
			ItemsInStoreData.Load(_StoreIDs[0], _ItemStoreXMLArray[FashionShowData.pInstance.pCurrentCollectionIndex].bytes, gameObject);
		}
		else
		{
			Debug.Log("Items Store Data is NULL");
		}
    }
	
	/// <summary>
	/// Calls AddStoreItems once for each index of _AvPartTypeList, passing the same loaded store
	/// data each time.
	/// </summary>
	public void OnStoreLoaded(StoreData sd) 
	{
		for (int avParts = 0; avParts < FashionShowMain.pInstance._AvPartTypeList.Length; avParts++) 
		{
			FashionShowMain.pInstance.AddStoreItems(sd, avParts);
		}
	}
	
	public void Initialize() 
	{
		if (mIsInitialized) 
		{
			// Removes the selections recorded from a previous visit so that only items chosen this
			// time are scored.
			mAvatarPartMenu.Clear();
			mUiAVMenuHats.ClearCurrentVariation();
			mUiAVMenuLegs.ClearCurrentVariation();
			mUiAVMenuTops.ClearCurrentVariation();
			mUiAVMenuShoes.ClearCurrentVariation();
				
			GameObject avatarObj = GameObject.Find("PfAvatar");
			GameObject avatarPos = GameObject.Find("DressingRoom/PfMarkerBuildAvatar");
			if (avatarObj != null) 
			{
				FashionShowMain.pInstance.CrossFadeQueued(avatarObj, "Idle", 0.1f, QueueMode.CompleteOthers);
				if (avatarPos != null) 
				{
					avatarObj.transform.position = avatarPos.transform.position;
					avatarObj.transform.rotation = avatarPos.transform.rotation;
				}
			}
			
			// if we're not coming back from midgame, get the next assignment
			if (FashionShowMain.pInstance.pIsBackInMidGame == false)
			{
				FashionShowData.pInstance.LoadNextAssignment();
			}
			
			// set the assignment description
			UiText assignmentText =(UiText) FindItem("TxtCollectionName");
			assignmentText.SetText(FashionShowData.pInstance.GetAssignmentDescription());
				
			mTutorialPlaying = null;
			
			// tutorial hasn't played, play it
			if (FashionShowMain.pInstance.pIsGameTutorialPlayed == false)
			{
				mTutorialPlaying = "tnDressingRoom";
				// Tries the first-visit tutorial. If StartTutorial returns false, the revisit
				// tutorial starts instead. mTutorialPlaying keeps the tutorial's name so Update
				// can wait for it to end before it plays the assignment voice-over.
				if (TutorialManager.StartTutorial(FashionShowMain.pInstance._TutorialXML, "tnDressingRoom", true, 2, gameObject) == false)
				{
					TutorialManager.StartTutorial(FashionShowMain.pInstance._TutorialXML, "tnDressingRoomRevisit", false, 2, gameObject);
					mTutorialPlaying = "tnDressingRoomRevisit";
				}
			}
			// tutorial has played
			else
			{
				PlayCurrentAssignmentVO();
			}
			
			// The buttons stay disabled until Update sees AvPartAssets finish loading. Clearing
			// the flag makes Update call InstantiateDefaultCloths at that point.
			DisableButtons(true);
			
			mIsAssetBundlesLoaded = false;
		}
	}
	
	public override void Update() 
	{
		base.Update();
		
		// The last matching category wins. For example, an item listing AvatarTop and then
		// AvatarHat is recorded under "Hat". An item with none of the four categories is stored
		// under "NONE", which AwardPoints does not score.
		if (mCurrentPartMenu != null && (mCurrentPartMenu.GetCurrentVariation() != null))
		{
			ItemsInStoreDataItemsAtStoreItem item = mCurrentPartMenu.GetCurrentVariation().pVariationItem;
			string itemType = "NONE";
			foreach (ItemsInStoreDataItemsAtStoreItemCategory category in item.Category)
			{
				if (category.CategoryName == "AvatarTop")
					itemType = "Top";
				else if (category.CategoryName == "AvatarLeg")
					itemType = "Legs";
				else if (category.CategoryName == "AvatarFeet")
					itemType = "Feet";
				else if (category.CategoryName == "AvatarHat")
					itemType = "Hat";
			}
			
			if (mAvatarPartMenu.Contains(itemType) == true)
			{
				mAvatarPartMenu[itemType] = item;
			}
			else
			{
				mAvatarPartMenu.Add(itemType, item);
			}
					
		}
		
		// Runs once when the tutorial ends: clearing mTutorialPlaying keeps the voice-over from
		// playing again on later frames.
		if (mTutorialPlaying != null)
		{
			if (TutorialManager.IsTutorialPlaying() == false)
			{
				FashionShowMain.pInstance.pIsGameTutorialPlayed = true;
				mTutorialPlaying = null;
				
				PlayCurrentAssignmentVO();
			}	
		}
		
		// Setting the flag first means the default clothes are put on once per completed load and
		// not on every frame.
		if (mIsAssetBundlesLoaded == false && AvPartAssets.mIsLoading == false)
		{
			mIsAssetBundlesLoaded = true;
			InstantiateDefaultCloths();
		}	
		
		// Outside a tutorial, a new load clears the flag and disables the buttons, so the check
		// above runs again when the load ends.
		if (mTutorialPlaying == null)
		{
			if (AvPartAssets.mIsLoading == true)
			{
				mIsAssetBundlesLoaded = false;
				DisableButtons(true);
			}
		}	
	}
	
	/// <summary>
	/// Enables the buttons, then sends the pants and tops buttons through ProcessClicked as if they
	/// were clicked. After that it puts the default clothes on the avatar.
	/// </summary>
	private void InstantiateDefaultCloths()
	{
		DisableButtons(false);
		
		UiCursorManager.SetCursor("Arrow", true);
		
		ProcessClicked((UiItem) BtnPants);
		ProcessClicked((UiItem) BtnTops);
		// Load default clothes and set optimal score
		FashionShowMain.pInstance.AssignDefaultClothsToAvatar(FashionShowMain.pInstance.pAvatar, true);
	}
	
	/// <summary>
	/// Stores the matching part's score from FindItemScore, then recomputes the total from all four
	/// part scores. An unknown Type changes no part score. _OptimalScore is the total as a
	/// percentage of the assignment's optimal score, truncated: for a total of 40 and an optimal of
	/// 60, 40/60*100 = 66.67, stored as 66.
	/// </summary>
	public void AwardPoints(ItemsInStoreDataItemsAtStoreItem item, string Type)
	{
		if (Type == "Top")
		{
			// find the score level (1 of 3) for this item
			FashionShowMain.pInstance.pAvatar._ScoreTops = FindItemScore(item);
		}
		else if (Type == "Legs")
		{
			// find the score level (1 of 3) for this item
			FashionShowMain.pInstance.pAvatar._ScoreLegs = FindItemScore(item);
		}
		else if (Type == "Feet")
		{
			// find the score level (1 of 3) for this item
			FashionShowMain.pInstance.pAvatar._ScoreFeet = FindItemScore(item);
		}
		else if (Type == "Hat")
		{
			// find the score level (1 of 3) for this item
			FashionShowMain.pInstance.pAvatar._ScoreHat = FindItemScore(item);
		}
		
		int avatarScore = 
			FashionShowMain.pInstance.pAvatar._ScoreTops
			+ FashionShowMain.pInstance.pAvatar._ScoreLegs
			+ FashionShowMain.pInstance.pAvatar._ScoreFeet
			+ FashionShowMain.pInstance.pAvatar._ScoreHat;
		
		// _NonOptimalScore is the avatar choice score
		FashionShowMain.pInstance.pAvatar._NonOptimalScore = avatarScore;
		
		FashionShowMain.pInstance.pAvatar._OptimalScore = 
			(int) ((float) avatarScore / (float) FashionShowData.pInstance.GetCurrentAssignmentOptimalScore() * 100);
	}

	/// <summary>
	/// Find score according to xml file in FashionCollectionOneAssignments, ...etc
	/// </summary>
	/// <returns>
	/// The item score.
	/// </returns>
	/// <param name='commonInventoryDataItem'>
	/// Common inventory data item.
	/// </param>
	private int FindItemScore(ItemsInStoreDataItemsAtStoreItem commonInventoryDataItem)
	{
		// Adds the points of each assignment category whose name matches one of the item's
		// category names, and then does the same for attributes. Matching ignores case and uses
		// the current culture. Each match adds again: an assignment category worth 10 and an
		// attribute worth 5 that both match give 15.
		int itemScore = 0;
		
		if (FashionShowData.pInstance.GetCurrentAssignmentCategories() != null)
		{
			foreach (FashionShowDataFashionCollectionAssignmentCategory item in FashionShowData.pInstance.GetCurrentAssignmentCategories())
			{
				foreach (ItemsInStoreDataItemsAtStoreItemCategory category in commonInventoryDataItem.Category)
				{
					if (item.ItemName.Equals(category.CategoryName, StringComparison.CurrentCultureIgnoreCase))
					{
						itemScore += item.Points;
						
					}
				}
			}
		}
		
		if (FashionShowData.pInstance.GetCurrentAssignmentAttributes() != null)
		{
			foreach (FashionShowDataFashionCollectionAssignmentAttribute item in FashionShowData.pInstance.GetCurrentAssignmentAttributes())
			{
				foreach (ItemAttribute attribute in commonInventoryDataItem.Attribute)
				{
					if (item.ItemName.Equals(attribute.AttributeName, StringComparison.CurrentCultureIgnoreCase))
					{
						itemScore += item.Points;
					}
				}
			}
		}
		
		return itemScore;
	}
	
	/// <summary>
	/// Every click goes on to base.ProcessClicked at the end, including clicks on the assignment
	/// area. For the runway button, scoring must run before InitializeAIAvatarItems. The assignment
	/// index only advances when the player is not returning from the midgame. The back button puts
	/// the default clothes back on and sets the restart flag before it switches to the collection
	/// menu.
	/// </summary>
	public override void ProcessClicked(UiItem inItem) 
	{
		string itemName = inItem.GetName();
		if (itemName=="AssignmentArea")
		{
			PlayCurrentAssignmentVO();	
		}
		
		if (itemName== "RunwayBtn") 
		{
			if (FashionShowMain.pInstance.pIsBackInMidGame == false)
			{
				// load the next assignment
				FashionShowMain.pInstance.pAssignmentIndex++;
			}
			
			FashionShowMain.pInstance.pIsBackInMidGame = false;
			
			TutorialManager.StopTutorials();
			
			ComputePlayerScore();
			
			DisableButtons(true);
			
			FashionShowMain.pInstance.InitializeAIAvatarItems();
		} 
		else if (itemName == "FsBackBtn") 
		{
			FashionShowMain.pInstance.AssignDefaultClothsToAvatar(FashionShowMain.pInstance.pAvatar, true);
			TutorialManager.StopTutorials();
			FashionShowMain.pInstance.pIsRestartDressingRoom = true;
			FashionShowMain.pInstance.pGameState = GameStates.CollectionMenu;
		}
		
		base.ProcessClicked(inItem);
	}
	
	private void ComputePlayerScore()
	{
		// Only part types recorded this visit are scored; a part that was never shown keeps its
		// earlier score on the avatar.
		foreach(string key in mAvatarPartMenu.Keys)
		{
			ItemsInStoreDataItemsAtStoreItem item = (ItemsInStoreDataItemsAtStoreItem) mAvatarPartMenu[key];
			AwardPoints(item, key);
		}
	}
	
	public void PlayCurrentAssignmentVO()
	{
		// The name gets the "Best " prefix, and each voice-over whose _VOName is a substring of
		// the result is played. Several matches each start a clip, and
		// mCurrentPlayingAssignmentVOClip ends up holding the last one.
		string currentAssignmentName = "Best " + FashionShowData.pInstance.pCurrentAssignmentName;
		
		for (int voIdx = 0; voIdx < FashionShowMain.pInstance._AssignmentVOs.Length; voIdx++)
		{
			if (currentAssignmentName.Contains(FashionShowMain.pInstance._AssignmentVOs[voIdx]._VOName) == true)
			{
				mCurrentPlayingAssignmentVOClip = FashionShowMain.pInstance._AssignmentVOs[voIdx]._AudioClip;
				SnChannel.Play(mCurrentPlayingAssignmentVOClip, "VO_Pool", 0, true, gameObject);
			}
		}
	}
	/// <summary>
	/// Uses the button references found in Start without null checks, so it must run after Start
	/// has found them.
	/// </summary>
	private void DisableButtons(bool isDisabled)
	{
		BtnPants.SetDisabled(isDisabled);
		BtnFeet.SetDisabled(isDisabled);
		BtnTops.SetDisabled(isDisabled);
		BtnHat.SetDisabled(isDisabled);
		RunwayBtn.SetDisabled(isDisabled);
		BtnBack.SetDisabled(isDisabled);
	}
}
