using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lesson menu of a quiz game. It loads its bundle (_BundleURL) and lists the packets of the
/// lesson table _LessonTableName, in the file _LessonFile of that bundle, one a record, in its
/// packet menu (a UiLessonScrollMenu), drawn with _PacketSkin in _PacketRect. Choosing a packet
/// puts its lesson in CmLessonData, makes it the active lesson (its row) of the level's
/// PfRewardSystem (readied for the menu's packets, if the game has not done so), at its gameplay
/// level as difficulty and with the sand dollars saved for it,
/// shows the load menu (the item "LoadMenu") in place of the list and starts the game's lesson
/// (_MessageObject gets LessonMenuDone); the game hides the load menu once its content is in. A
/// locked packet only plays _LockedVO. The item "BackBtn" ends the activity (_MessageObject gets
/// EndActivity).
/// A lesson table record has tfDisplayName, tfSubject, tfPacket, tfLessonID, tfContentLevel,
/// tfGamePlayLevel, tfContentFile, tfContentTable, tfAssetBundle, tfMinQuestions (the questions a
/// round) and, for a locked packet, tfLocked 1.
/// </summary>
public class UiLesson : UiInterface
{
	public string		_BundleURL			= "";
	public string		_LessonFile			= "";
	public string		_LessonTableName	= "";
	public GUISkin		_PacketSkin;
	public Rect			_PacketRect;
	public GameObject	_MessageObject;
	public AudioClip	_LockedVO;
	
	[System.NonSerialized]
	public UiLessonScrollMenu	mPacketMenu;
	
	private AssetBundle	mAssetBundle;
	private UtTable		mLessonTable;
	
	public override void Start()
	{
		base.Start();
		RsResourceManager.Load(_BundleURL, new RsResourceEventHandler(BundleReady));
	}
	
	private void BundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
	{
		if (inEvent == RsResourceLoadEvent.ERROR)
		{
			Debug.LogError("Lesson menu bundle " + inURL + " did not load");
		}
		if (inEvent != RsResourceLoadEvent.COMPLETE)
		{
			return;
		}
		mAssetBundle = ((RsBundle)inObject).pAssetBundle;
		TextAsset file = mAssetBundle.Load(_LessonFile) as TextAsset;
		Dictionary<string, UtTable> tables = new Dictionary<string, UtTable>();
		if (file != null)
		{
			UtDataIO.TableCollectionResAssign(file.bytes, tables);
		}
		if (!tables.TryGetValue(_LessonTableName, out mLessonTable))
		{
			Debug.LogError("Lesson menu bundle " + inURL + " has no lesson table " + _LessonTableName + " in " + _LessonFile);
			return;
		}
		FillPacketMenu();
	}
	
	/// <summary>
	/// The packet menu registers here when it starts: the list is filled if the table is in.
	/// </summary>
	public override void SelectMenu(UiMenu menu)
	{
		base.SelectMenu(menu);
		FillPacketMenu();
	}
	
	private void FillPacketMenu()
	{
		if (mPacketMenu == null || mLessonTable == null)
		{
			return;
		}
		mPacketMenu.ClearItems();
		int locked = mLessonTable.GetFieldIndex("tfLocked");
		for (int i = 0; i < mLessonTable.GetRecordCount(); i++)
		{
			UiLessonPacketText packet = new UiLessonPacketText(_PacketSkin, GetString(i, "tfDisplayName"), 0, 0, _PacketRect, _Priority, i);
			if (locked >= 0 && mLessonTable.GetValue<int>(locked, i) != 0)
			{
				packet.LockPacket();
			}
			mPacketMenu.AddItem(packet);
		}
	}
	
	/// <summary>
	/// The bundle the menu's lessons came from, once it is loaded.
	/// </summary>
	public AssetBundle GetAssetBundle()
	{
		return mAssetBundle;
	}
	
	/// <summary>
	/// The packet at idx in the menu was chosen: its lesson starts.
	/// </summary>
	public void SelectedPacket(int idx)
	{
		int rec = ((UiLessonPacketText)mPacketMenu.FindItemAt(idx)).pPacketId;
		CmLessonData.pSubject = GetString(rec, "tfSubject");
		CmLessonData.pPacket = GetString(rec, "tfPacket");
		CmLessonData.pContentLevel = GetString(rec, "tfContentLevel");
		CmLessonData.pGamePlayLevel = mLessonTable.GetValue<int>(mLessonTable.GetFieldIndex("tfGamePlayLevel"), rec);
		CmLessonData.pLessonDisplayName = GetString(rec, "tfDisplayName");
		CmLessonData.pLessonID = GetString(rec, "tfLessonID");
		CmLessonData.pContentFile = GetString(rec, "tfContentFile");
		CmLessonData.pContentTableName = GetString(rec, "tfContentTable");
		CmLessonData.pAssetBundleName = GetString(rec, "tfAssetBundle");
		CmLessonData.pMinQuestionsPerRound = mLessonTable.GetValue<int>(mLessonTable.GetFieldIndex("tfMinQuestions"), rec);
		CmLessonData.pSetByLessonMenu = true;
		
		GameObject rewardObject = GameObject.Find("PfRewardSystem");
		if (rewardObject != null)
		{
			RewardSystem rewards = (RewardSystem)rewardObject.GetComponent(typeof(RewardSystem));
			rewards.Initialize(mPacketMenu.GetNumItems());
			rewards.pCurrentActiveLesson = rec;
			rewards.pCurrentDifficulty = CmLessonData.pGamePlayLevel;
			rewards.GetWDCount(rec);
			rewards.GetGDCount(rec);
		}
		
		mPacketMenu.SetVisibility(false);
		FindItem("LoadMenu").SetVisibility(true);
		StartLesson();
	}
	
	public void SelectedLockedPacket()
	{
		SnChannel.Play(_LockedVO, "VO_Pool", false, null);
	}
	
	/// <summary>
	/// The game's content is in: the load menu goes, and the packet list is there again for when
	/// the menu comes back.
	/// </summary>
	public void HideLoadMenu()
	{
		FindItem("LoadMenu").SetVisibility(false);
		mPacketMenu.SetVisibility(true);
	}
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		if (item.GetName() == "BackBtn")
		{
			EndLessonActivity();
		}
	}
	
	/// <summary>
	/// Tells the game the lesson menu is done.
	/// </summary>
	protected virtual void StartLesson()
	{
		_MessageObject.SendMessage("LessonMenuDone");
	}
	
	/// <summary>
	/// Tells the game the player leaves it.
	/// </summary>
	protected virtual void EndLessonActivity()
	{
		_MessageObject.SendMessage("EndActivity");
	}
	
	private string GetString(int inRecord, string inField)
	{
		return mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex(inField), inRecord);
	}
}
