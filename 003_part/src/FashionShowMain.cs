/*
 * Runs a dress-up contest in Unity. Update waits until avatar data is ready, then calls
 * FinishSetUp once. FinishSetUp builds the player and opponent avatars, looks up the scene's UI
 * components and loads collection and avatar data from components on this GameObject. Assigning
 * pGameState runs ChangeGameState, which moves through the collection menu, dressing room,
 * catwalk, judging and results, showing and hiding the matching scene roots. Opponent outfits are
 * drawn at random from the current store and scored against the current assignment, so their total
 * lands near a target derived from the player's score. On exit, the player's parts, cloned during
 * setup, are restored.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

public partial class FashionShowMain : MonoBehaviour
{
	
	public TextAsset _CollectionDataXML;
	public TextAsset[] _AIAvatarDataXML;
	public TextAsset _DefaultClothsXML;
	/// <summary>
	/// Passed to TutorialManager.StartTutorial in Update, first for the first-visit tutorial and
	/// then, if that one does not start, for the revisit tutorial.
	/// </summary>
	public TextAsset _TutorialXML;
	public FashionCollectionAssignmentVOs[] _CollectionVOs;
	public FashionCollectionAssignmentVOs[] _AssignmentVOs;
	public bool _SeperateBundleForCollections;
	/// <summary>
	/// Instantiated by RestartDressingRoom when the selected collection has changed. The new
	/// instance is renamed PfUiDressingRoom and parented under the DressingRoom root.
	/// </summary>
	public GameObject _DressingRoomPrefab;
	public float _CatwalkAIDelay = 1.5f;
	
	// For number of opponent avatars
	// Set to 1 for current implementation
	// If set to >1 code changes required
	public int _NumberOfOpponents = 1;
	
	// Define how many assignments in one game
	// UI's 1,3,5 number selector is not coded to accept
	// a different value coming in from here. So, only supports
	// these 3 value as of now.
	public int _PlayableAssignmentsPerGame = 3;
	
	// Min Score of AI in percentage
	public float _AIMinScore = 20;
	
	// Max Score of AI in percentage
	public float _AIMaxScore = 80;
	
	// Variance for AI opponet from player scores
	// Opponet will have lesser and higher points by variance
	// willing to atleast min score and at-max max score
	public float _AIVariance = 20;
	
	// Loop through randomly for n number of times to find out optimal nearest fashion
	// to opponent's score
	public int _NumberOfIterations = 4;
	
	// Selects Score to display as Percent or Raw
	public bool _IsDisplayRawScores = true;
	
	// Quick Debug Score View
	public bool _DebugClothsScores = true;
	
	// For Avatar bodies 
	public string[] _AIAvatarNames = new string[10];
	
	
	/// <summary>
	/// ClearDressingRoomLoadedItems indexes this list by the position of a name in
	/// FashionShowData.GetCollectionNames(), so the bundle order must follow the collection order
	/// in the fashion data.
	/// </summary>
	public string[] _CollectionAssetBundleList = new string[10]
	{
		"RS_SHARED/BeachCollection.unity3d",
       	"RS_SHARED/SportsCollection.unity3d",
       	"RS_SHARED/FairytaleCollection.unity3d",
       	"RS_SHARED/PirateCollection.unity3d",
       	"RS_SHARED/SillyCollection.unity3d",
      	"RS_SHARED/ColdOutsideCollection.unity3d",
      	"RS_SHARED/HolidayCollection.unity3d",
		"RS_SHARED/WesternCollection.unity3d",
		"RS_SHARED/AnimalCollection.unity3d",
		"RS_SHARED/CareerCollection.unity3d"
	};
	
	/// <summary>
	/// Indexed by pOpponentPlayerNameIndex, the same index that selects an entry of
	/// AIAvatarDataXML. InitializeAIAvatarItems unloads the entry for the current index before it
	/// picks a new one.
	/// </summary>
	public string[] _AIDefaultAssetBundleList = new string[10]
	{
		//AI Assets
		"RS_SHARED/AvatarOpponentBoy01.unity3d",
		"RS_SHARED/AvatarOpponentBoy02.unity3d",
		"RS_SHARED/AvatarOpponentBoy03.unity3d",
		"RS_SHARED/AvatarOpponentBoy04.unity3d",
		"RS_SHARED/AvatarOpponentBoy05.unity3d",
		"RS_SHARED/AvatarOpponentGirl01.unity3d",
		"RS_SHARED/AvatarOpponentGirl02.unity3d",
		"RS_SHARED/AvatarOpponentGirl03.unity3d",
		"RS_SHARED/AvatarOpponentGirl04.unity3d",
		"RS_SHARED/AvatarOpponentGirl05.unity3d"
           
	};
	
	/// <summary>
	/// Holds bundle URLs that InitializeDefaultAvatarItems requested for the player's default and
	/// current clothing. RemoveRarelyUsedParts never unloads a URL in this list.
	/// </summary>
	ArrayList mPartsListAlwaysUsed = new ArrayList();
	/// <summary>
	/// Rebuilt by UpdateRarelyUsedParts from the first two path segments of every loaded part
	/// geometry. RemoveRarelyUsedParts unloads each entry that is not in mPartsListAlwaysUsed.
	/// </summary>
	ArrayList mPartsListRarelyUsed = new ArrayList();
	
	
	/// <summary>
	/// Order matters in AssignOpponentCloths: slot j of this list matches OpponentCloths[j] there
	/// (0 Feet, 1 Hat, 2 Legs, 3 Top). The same order applies to the pidx argument of
	/// AddDefaultItems and AddStoreItems.
	/// </summary>
	public string[] _AvPartTypeList = new string[]{
        "Feet",
        "Hat",
        "Legs",
        "Top",
    };
	
	// This hashtable is reinitialized during each Launch of Game.
	private Hashtable mFashionShowResults = new Hashtable();
	
	// fashion collection data is cached here
	private FashionShowData mFSD;
	
	// Player unique number of assignements done during one game.
	private int mAssignmentIndex = 0;
	
	// AI avatars cloths
	private AvatarData[] AIAvatarDataXML;
	
	// Player default cloths
	private AvatarData PlayerDefaultClothingXML;
	
	// Keep a copy of Avatar's original clothings whatever (s)he was wearing before this game launched 
	// After exiting game - we will restore those things to avatar from this copy in OriginalAvatarCloths
	private AvatarData.InstanceInfo OriginalAvatarCloths = new AvatarData.InstanceInfo();
	
	/// <summary>
	/// Counts outstanding bundle loads. mDefaultAssetsPending covers the player's default clothing
	/// and mAssetsPending covers the AI opponent. Each is set to the batch size before any Load
	/// call and decremented by its callback on COMPLETE or ERROR.
	/// </summary>
	private int mDefaultAssetsPending = 0;
	private int mAssetsPending = 0;
	private bool isMasterScoringTableLoading = false;
		
	// static pointer to the FashionShowMain instance
	public static FashionShowMain pInstance;

	
	private GameStates mGameState;
	private GameSubStates mGameSubState;
	private FashionShowAvatar[] mOpponents;
	private FashionShowAvatar mAvatar;
	private int mOpponentPlayerNameIndex;
	private string mPreviousCollectionName;
	private bool mIsRestartDressingRoom;

	private UiDressingRoom mUiDressingRoom = null;
	private UiShowJudges mUiShowJudges = null;
	private UiSelectCollection mUiSelectCollection = null;
	private CatWalkController mCatWalkController = null;
	private AvAvatarCreator mAvAvatarCreator = null;
	private UiResults mUiResults = null;
	private RewardSystem mRewardSystem = null;
	
	private GameObject mGO_DressingRoom;
	private GameObject mGO_Catwalk;
	private GameObject mGO_Judges;
	/// <summary>
	/// Set right after FinishSetUp runs from Update, so setup happens only once for this component.
	/// </summary>
	private bool mInitialized = false;
	private bool mIsBackInMidGame = false;
	private bool mIsGameTutorialPlayed = false;
	private bool mIsWiiTutorialPlayed = false;

	/// <summary>
	/// True from the moment InitializeAIAvatarItems starts a batch until OnAIAvatarResLoadingEvent
	/// sees that batch finish. This keeps the opponent scoring and the switch to Catwalk to one run
	/// per batch.
	/// </summary>
	private bool mIsAIDefaultInitializing = false;
	
	
	
	/// <summary>
	/// Uses BinaryFormatter, not an XML serializer, so inBytes must hold a binary-serialized T. Any
	/// exception from deserializing or from the cast to T is logged and null is returned. The
	/// stream is closed in either case.
	/// </summary>
	public static T ProcessXMLData<T>( byte[] inBytes) 
	where T : class 
	{ 
		T returnResult = null;
		if(inBytes == null)
		{
			Debug.LogError("ByteStream == null");
		}
		System.IO.MemoryStream stream = new System.IO.MemoryStream(inBytes);
		try 
		{ 
			BinaryFormatter serializer = new BinaryFormatter(); 
			returnResult = (T) serializer.Deserialize(stream); 
		} 
		catch(System.Exception ex) 
		{ 
			Debug.LogError("Failed to deserialize data. Reason: " + ex.Message); 
		} 
		finally 
		{ 
			stream.Close(); 
		} 
		return (returnResult); 
	}
	
	/// <summary>
	/// Compared against _PlayableAssignmentsPerGame when the dressing room is entered, and reset to
	/// 0 whenever the collection menu is shown.
	/// </summary>
	public int pAssignmentIndex 
	{
		get{return mAssignmentIndex;}
		set{mAssignmentIndex = value;}
	}
		
	/// <summary>
	/// The setter calls ChangeGameState on every assignment, even when the value does not change.
	/// Assigning this property is how every screen transition is triggered.
	/// </summary>
	public GameStates pGameState
	{
		get {return mGameState;}
		set {
			mGameState = value;
			ChangeGameState();
		}
	}
	
	/// <summary>
	/// The setter does nothing else. Because ChangeGameState reads this value in the ResultsScreen
	/// case, it must be set before pGameState is assigned ResultsScreen.
	/// </summary>
	public GameSubStates pGameSubState
	{
		get {return mGameSubState;}
		set {mGameSubState = value;}
	}
	
	public FashionShowAvatar[] pOpponents
	{
		get {
			return mOpponents;
		}
		set {
			mOpponents = value;	
		}
	}
	
	public FashionShowAvatar pAvatar
	{
		get {
			return mAvatar;
		}
		set {
			mAvatar = value;	
		}
	}
	
	/// <summary>
	/// Selects both the AI avatar data used to dress the opponent and the opponent bundle that is
	/// unloaded on the next InitializeAIAvatarItems call.
	/// </summary>
	public int pOpponentPlayerNameIndex 
	{
		get{return mOpponentPlayerNameIndex;}
		set{mOpponentPlayerNameIndex = value;	}
	}
	
	/// <summary>
	/// Read when the DressingRoom state is entered. RestartDressingRoom clears it after running.
	/// </summary>
	public bool pIsRestartDressingRoom 
	{
		get{return mIsRestartDressingRoom;}
		set{mIsRestartDressingRoom = value;	}
	}
	
	public Hashtable pFashionShowResults 
	{
		get{return mFashionShowResults;}
		set{mFashionShowResults = value;	}
	}
	
	public CatWalkController pCatWalkController
	{
		get{return mCatWalkController;}
	}
	
	public AvAvatarCreator pAvAvatarCreator
	{
		get{return mAvAvatarCreator;}
	}
	
	public RewardSystem pRewardSystem
	{
		get { return mRewardSystem; }
	}
	
	public bool pIsBackInMidGame
	{
		get 
		{
			return mIsBackInMidGame; 
		}
		set { mIsBackInMidGame = value; } 
	}
	
	public bool pIsGameTutorialPlayed
	{
		get
		{
			return mIsGameTutorialPlayed;
		}
		set
		{
			mIsGameTutorialPlayed = value;
		}
	}
	public bool pIsWiiTutorialPlayed
	{
		get
		{
			return mIsWiiTutorialPlayed;
		}
		set
		{
			mIsWiiTutorialPlayed = value;
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Only the static avatar and product data are initialized here. Everything that needs the
		// scene or loaded avatar data waits for Update.
		AvAvatar.Init();
		ProductData.Init();
	}
	
	// Finish setting up for fashion show
	void FinishSetUp()
	{
		// The avatar setup below runs only while the static pInstance is unset. Once an instance
		// has claimed it, later calls skip creating avatars and go straight to the scene lookups.
		if(pInstance == null)
		{
			pInstance = this;
			
			// Setup the opponents
			pOpponents = new FashionShowAvatar[_NumberOfOpponents];
			for (int cntr = 0; cntr < _NumberOfOpponents; ++cntr)
			{
			   pOpponents[cntr] = new FashionShowAvatar();
			   
			   // The last opponent uses the scene's PfOpponentAvatar object itself, and earlier
			   // opponents get clones of it. That object is renamed only on the final pass, so
			   // Find still locates it on earlier passes. With _NumberOfOpponents at 1, only the
			   // scene object is used.
			   if (cntr == (_NumberOfOpponents - 1))
				   pOpponents[cntr]._Avatar = GameObject.Find("PfOpponentAvatar");
			   else
				   pOpponents[cntr]._Avatar = (GameObject)Instantiate(GameObject.Find("PfOpponentAvatar"));
			   pOpponents[cntr]._Avatar.name = "Opponent_" + cntr;
			   pOpponents[cntr]._Name = "Opponent_" + cntr;
			   // Each opponent gets its own AvatarData, reset by MakeDefault, so dressing one
			   // opponent does not touch another.
			   pOpponents[cntr]._InstanceInfo.mInstance = new AvatarData(AvatarData.VERSION_OFFSET_VALUE);
			   pOpponents[cntr]._InstanceInfo.mAvatar = pOpponents[cntr]._Avatar;
			   AvatarData.MakeDefault(pOpponents[cntr]._InstanceInfo.mInstance);
			   
			}

			// Setup the player
			AvAvatar.SetActive(true);
			// The player avatar is put in the PAUSED state with no sub state for as long as the
			// show runs.
			AvAvatar.pState = AvAvatarState.PAUSED;
			AvAvatar.pSubState = AvAvatarSubState.NONE;
			pAvatar = new FashionShowAvatar();
			// The player's avatar may have been destroyed on loading a level,
			// so make sure it's always initialized to a non-null value here
			if (AvAvatar.pObject != null)
			{	
				pAvatar._Avatar = AvAvatar.pObject;
			}
			else
			{
				pAvatar._Avatar = (GameObject)Instantiate(Resources.Load ("PfAvatar"));
				AvAvatar.pObject = pAvatar._Avatar;
			}
			pAvatar._Name = "User";
			pAvatar._InstanceInfo.mAvatar = pAvatar._Avatar;
			
			// When global avatar data exists, the player's instance info refers to that same
			// object. GetDefaultCloths therefore clones it before the show changes anything.
			if(AvatarData.pInstance != null)
			{
				pAvatar._InstanceInfo.mInstance = AvatarData.pInstance;
			}
			else
			{
				pAvatar._InstanceInfo.mInstance = new AvatarData(AvatarData.VERSION_OFFSET_VALUE);
				AvatarData.MakeDefault(CloneAvatarData(pAvatar._InstanceInfo.mInstance));
			}
			
		
			// Overriding obstacle Proximity for fashion show
			GameObject proximity = GameObject.Find("PfFashionShow");
			if(proximity != null)
			{
				// Turns off the ObProximity component on PfFashionShow, if present, for as long as
				// this scene runs.
				ObProximity proximityComp = (ObProximity)proximity.GetComponent(typeof(ObProximity));
				if(proximityComp != null)
				{
					proximityComp.enabled = false;
				}
			}
		}
		
		
		//Get default avatar cloths
		GetDefaultCloths();
		
		// Get the scripts from objects
		mUiDressingRoom = (UiDressingRoom)GameObject.Find("DressingRoom/PfUiAVCreator").GetComponent(typeof(UiDressingRoom));
		// Each of these paths must exist in the scene. GameObject.Find returns null for a missing
		// object, and calling GetComponent on that null result throws.
		mUiShowJudges = (UiShowJudges)GameObject.Find("Judges/PfUiShowJudges").GetComponent(typeof(UiShowJudges));
		mUiSelectCollection = (UiSelectCollection)GameObject.Find("PfUiSelectCollection").GetComponent(typeof(UiSelectCollection));
		mCatWalkController = (CatWalkController)GameObject.Find("Catwalk/CatWalkController").GetComponent(typeof(CatWalkController));
		mAvAvatarCreator = (AvAvatarCreator)GameObject.Find("DressingRoom/AvatarCreator").GetComponent(typeof(AvAvatarCreator));
		mUiResults = (UiResults)GameObject.Find("PfUiResults").GetComponent(typeof(UiResults));
		mRewardSystem = (RewardSystem)GameObject.Find("PfRewardSystem").GetComponent(typeof(RewardSystem));
		// The results UI is enabled but hidden. It is shown only in the EndResult branch of
		// ChangeGameState.
		mUiResults.enabled = true;
		mUiResults.Show(false);
		
		
		// Define the main game states
		mGO_DressingRoom = GameObject.Find("DressingRoom");
		mGO_Catwalk = GameObject.Find("Catwalk");
		mGO_Judges = GameObject.Find("Judges");
		
		// HACK for tutorial. Rename uiDressingRoom to have pf at front and end
		mUiDressingRoom.gameObject.name = "PfUiDressingRoom";
		
		
		// HACKED for avatar colored icon
		AvPart.Variation.mForceStyleIcon = true;
		
		// Initialize stuff
		
		LoadCollectionData();
		
		// Setting the state here immediately runs the CollectionMenu branch of ChangeGameState.
		// That branch needs the scene objects found above and the player and opponents created
		// earlier, because ClearPlayerScores dereferences both.
		pGameState = GameStates.CollectionMenu;
		pGameSubState = GameSubStates.None;
		
		// Intialize player avatar items
		pInstance.InitializeDefaultAvatarItems();
		InitializeRewardSystem();
	}
	
	/// <summary>
	/// Creates one reward slot per collection name, in the same order, so slot i matches collection
	/// i. Does nothing if no fashion data was loaded.
	/// </summary>
	private void InitializeRewardSystem()
	{
		if(FashionShowData.pInstance != null)
		{
			string[] collectionNames = FashionShowData.pInstance.GetCollectionNames();
			mRewardSystem.Initialize(collectionNames.Length);
			for(int i = 0; i < collectionNames.Length; i++)
			{
				mRewardSystem.SetName(i, collectionNames[i]);
				Debug.Log(collectionNames[i]);
			}
		}
	}
	
	void Update () 
	{	
		// Both objects are searched for every frame under the player avatar's hierarchy and
		// destroyed whenever they appear.
		GameObject Scubamask = GameObject.Find("PfAvatar/Legs/Root_J/Top/Root_Con/Spine01_J/Spine02_J/Spine03_J/Neck_J/Head_Con/Head/PfScubaMask");
		GameObject PrefabScubaTankPack 	= GameObject.Find("PfAvatar/Legs/Root_J/Top/Root_Con/Spine01_J/PfScubaTank");
		
		// To remove the Scuba stuff during the fashionshow
		if(PrefabScubaTankPack != null)
		{	
			Destroy (PrefabScubaTankPack);	
		}
		
		if(Scubamask != null)
		{	
			Destroy (Scubamask);	
		}
		
		// Setup waits for all three conditions: not yet initialized, no loading screen active, and
		// avatar data ready. FinishSetUp depends on the avatar data.
		if(!mInitialized && !WiiLoadingScreen.pActive && AvatarData.pIsReady)
		{
			FinishSetUp();
			mInitialized = true;
			mAvAvatarCreator.enabled = true;
			// If StartTutorial returns false for the first-time tutorial, the revisit tutorial is
			// tried instead.
			if(!TutorialManager.StartTutorial(_TutorialXML, "tnFashionShowFirstTime", true, 2, this.gameObject))
				{
					TutorialManager.StartTutorial(_TutorialXML, "tnFashionShowRevisit", false, 2, this.gameObject);
				}
		}
	}
	
	// Load the collection, AI avatar and default avatar data
	public void LoadCollectionData()
	{
		// All steps run in one try block, so an exception while building one data set skips the
		// remaining ones and is only logged.
		try
		{
			// The fashion data singleton is built only once, from the FashionXMLData component.
			// Later launches reuse it and only call ResetStates.
			if(FashionShowData.pInstance == null)
			{
				FashionXMLData overrideData = (FashionXMLData)GetComponent(typeof(FashionXMLData));
				if(overrideData != null)
				{
					mFSD = ReconstructFashionShowXMLData(overrideData._FashionXMLInfo);
				}
				FashionShowData.pInstance = mFSD;
			}
			
			FashionShowData.pInstance.ResetStates();
				
			AvatarXMLData aiAvatarData = (AvatarXMLData)GetComponent(typeof(AvatarXMLData));
			
			if(aiAvatarData != null)
			{
				AIAvatarDataXML = new AvatarData[aiAvatarData._AvatarXMLInfo.Length];
				
				for(int i = 0; i < AIAvatarDataXML.Length; i++)
				{
					AIAvatarDataXML[i] = ReconstructFashionAvatarXMLData(((AvatarXMLData)GetComponent(typeof(AvatarXMLData)))._AvatarXMLInfo[i]);
				}
			}
			
			DefaultAvatarXMLData defaultAvatarData = (DefaultAvatarXMLData)GetComponent(typeof(DefaultAvatarXMLData));
			if(defaultAvatarData != null)
			{
				PlayerDefaultClothingXML = ReconstructFashionAvatarXMLData(defaultAvatarData._AvatarXMLInfo);
			}
			
		}
		catch(Exception e)
		{
			Debug.LogError("Error while parsing XML ( Try rebuilding the binary files or make sure a binary xml is given as input ) The actual error is : " + e);
		}
	}
	
	/// <summary>
	/// Dispatches on the newly assigned mGameState. Entering DressingRoom after the last playable
	/// assignment assigns pGameState again, so this method re-enters itself for ResultsScreen
	/// before the outer call returns.
	/// </summary>
	public void ChangeGameState()
	{
		switch(mGameState)
		{
		// Records which part bundles are loaded before the new collection is chosen, resets the
		// assignment count and clears both per-round scores and score history.
		case GameStates.CollectionMenu:
			
			// Find Rarely used parts
			UpdateRarelyUsedParts();
			
			if(mUiDressingRoom != null) 
				mUiDressingRoom.enabled = false;
			mAssignmentIndex = 0;
			ShowJudges( false );
			ShowCollectionMenu( true );
			ClearPlayerScores(true);
		break;
	
		// Per-round scores are zeroed, but the score history is kept for the end-of-game totals.
		case GameStates.DressingRoom:
			// Clear the Previous Scores
			ClearPlayerScores(false);
							
			// Setting current assignment to reward data.
			if(mRewardSystem != null)
			{
				mRewardSystem.pCurrentActiveLesson = FashionShowData.pInstance.pCurrentCollectionIndex;
			}
		
			// Play Sound
			if (mAvAvatarCreator != null && mAvAvatarCreator._BackgroundMusic._AudioClip != null)
			{
				SnChannel.Play(mAvAvatarCreator._BackgroundMusic._AudioClip, "Music_Pool", 0, true, gameObject);
			}
		
			// If Assignments are over
			if( mAssignmentIndex >= _PlayableAssignmentsPerGame)
			{
			  pGameSubState = GameSubStates.EndResult;
			  pGameState = GameStates.ResultsScreen;
			}
			else
			{
				// RestartDressingRoom runs before mPreviousCollectionName is updated, so it
				// compares the previous collection with the newly selected one.
				if(pIsRestartDressingRoom)
					RestartDressingRoom();
				
				mPreviousCollectionName = FashionShowData.pInstance.pCurrentCollectionName;
				
				// Show Dressing Room
				ShowJudges( false );
				ShowCatwalkStage( false );
				ShowDressingRoom( true );
				
			
				// Init Ui Dressing room and avatar instance
				mUiDressingRoom.Initialize();
			}
		break;
		
		case GameStates.Catwalk:
			
			// The dressing room music pool is stopped before the catwalk is shown.
			SnChannel.StopPool("Music_Pool");
			
			ShowDressingRoom( false );
			ShowCatwalkStage( true );
		break;
		
		// Each round's score is appended to the player's and every opponent's AssignmentScores
		// before the judges screen is initialized. These lists feed the EndResult totals.
		case GameStates.Judging:
			//Add Round Score Data
			AddRoundData(pAvatar);
			
			// For each of the Opponent
			foreach (FashionShowAvatar opponent in pInstance.pOpponents)
			{
				AddRoundData(opponent);
			}
			
			// Show Judges
			ShowCatwalkStage( false );
			ShowJudges( true );
			mUiShowJudges.InitializeJudgeScreen();
			
		break;
		
		case GameStates.ResultsScreen:
			if( pGameSubState == GameSubStates.HighScores)
			{
			}
			
			// Sums the round scores for the player and for opponent 0 only, then truncates each
			// sum to int. For example, 12.5 + 15 + 9 gives 36.5, shown as 36.
			if( pGameSubState == GameSubStates.EndResult )
			{
				mUiShowJudges.enabled = false;
				// sum up the total player scores.
				float playerTotal = 0;
				
				foreach (float avatarAssignmentScore in mAvatar._AssignmentScores)
				{
					playerTotal += avatarAssignmentScore;
				}
				
				// sum up the total opponent scores.
				float oponnetsTotal = 0;
				foreach (float opponentAssignmentScore in pOpponents[0]._AssignmentScores)
				{
					oponnetsTotal += opponentAssignmentScore;
				}
				
				// Show the results for collection.
				mUiResults.SetResults( (int)playerTotal, (int)oponnetsTotal );
				mUiResults.Show(true);				
			}
			
			if( pGameSubState == GameSubStates.WinLose)
			{
			}
			
		break;
		}
	}
	
	public void OnHighScoresDone()
	{
		ExitFashionShow();
	}
	
	/// <summary>
	/// Toggles the whole DressingRoom root along with the selection UI. UiDressingRoom stays
	/// disabled either way, and PfBuildAvatar is kept inactive. The menu is filled only when it is
	/// shown.
	/// </summary>
	private void ShowCollectionMenu(bool isVisible)
	{
		mGO_DressingRoom.SetActiveRecursively(isVisible);
		
		if(mUiDressingRoom)
			mUiDressingRoom.enabled = false;
		
		mUiSelectCollection.SetVisibility( isVisible );
		
		GameObject buildAvatarHack = GameObject.Find("DressingRoom/PfBuildAvatar");
		if(buildAvatarHack)
		{
			buildAvatarHack.SetActiveRecursively(false);
		}
		
		if(mUiSelectCollection != null)
		{
			if( isVisible )
		    	mUiSelectCollection.AddToCollectionsMenu();
		}
	}
	
	/// <summary>
	/// When hiding, the components are disabled before the root is deactivated. When showing, they
	/// are enabled only after the root is active, and PfBuildAvatar is switched off again
	/// afterwards.
	/// </summary>
	private void ShowDressingRoom(bool isVisible)
	{
		// Re-init it here, so it won't change anim and state to 'Idle'
		if(isVisible == false && mUiDressingRoom != null) 
		{
			mUiDressingRoom.enabled = false;	
			mAvAvatarCreator.enabled = false;
		}
		
		mGO_DressingRoom.SetActiveRecursively(isVisible);
		
		if(isVisible && mUiDressingRoom != null) 
		{
			mUiDressingRoom.enabled = true;	
			mAvAvatarCreator.enabled = true;
			
			GameObject buildAvatarHack = GameObject.Find("DressingRoom/PfBuildAvatar");
			if(buildAvatarHack)
			{
				buildAvatarHack.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// The CubeSpline child is always deactivated after the catwalk root is toggled. The controller
	/// is initialized again every time the catwalk is shown.
	/// </summary>
	private void ShowCatwalkStage(bool isVisible)
	{
		mGO_Catwalk.SetActiveRecursively(isVisible);
		
		GameObject cubeSpline = GameObject.Find(mGO_Catwalk.name + "/CubeSpline");
		
		if(cubeSpline)
		{
			cubeSpline.active= false;
		}
		
		if(isVisible && mCatWalkController != null)
		{
			mCatWalkController.enabled = true;
			mCatWalkController.Initialize();
		}
	}
	
	private void ShowJudges(bool isVisible)
	{
		// Re-init it here, so it won't change anim and state to 'Idle'
		if(isVisible == false && mUiShowJudges != null) 
			mUiShowJudges.enabled = false;
		
		mGO_Judges.SetActiveRecursively(isVisible);
		
		// Re-init it here, so it won't change anim and state to 'Idle'
		if(isVisible && mUiShowJudges != null) 
			mUiShowJudges.enabled = true;
	}
	
	/// <summary>
	/// Debug overlay drawn at fixed screen rectangles. It lists the player's slot scores and
	/// opponent 0's slot scores, gesture points, percentage and raw total.
	/// </summary>
	void OnGUI()
	{
		if(_DebugClothsScores)
		{
			if(pAvatar != null)
			{
				// player area
				Rect Title_Rec = new Rect (140, 150, 90, 20);
				GUI.TextArea(Title_Rec, "Score Debug");
				Rect player_Rec = new Rect (140, 180, 90, 120);
				GUI.TextArea(player_Rec, "     Your Score \n" + 
										 "tops : "+ pAvatar._ScoreTops   + "\n" +
										 "pants : "+ pAvatar._ScoreLegs  + "\n" +
										 "hats : "+ pAvatar._ScoreHat    + "\n" +
										 "Feet : "+ pAvatar._ScoreFeet  + "\n"+
										 "Gestures : "+ pAvatar._GesturePoints  + "\n"+
										 "% Score : "+ pAvatar._OptimalScore  + "\n"+
										 "Total : "+ pAvatar._NonOptimalScore);
			}
			
			// AI area
			if(pOpponents != null && pOpponents[0] != null)
			{
				Rect AI_Rec  = new Rect (140, 300, 90, 120);
				GUI.TextArea(AI_Rec, "      AI Score \n"+ 
									  "tops : "+ pOpponents[0]._ScoreTops    + "\n" +
									  "pants : "+ pOpponents[0]._ScoreLegs   + "\n" +
									  "hats : "+ pOpponents[0]._ScoreHat    + "\n" +
									  "Feet : "+ pOpponents[0]._ScoreFeet  + "\n"+
									  "Gestures : "+ pOpponents[0]._GesturePoints  + "\n"+
									  "% Score : "+ pOpponents[0]._OptimalScore  + "\n"+
									  "Total : "+ pOpponents[0]._NonOptimalScore);
			}
		}
	}
	
	/// <summary>
	/// _IsDisplayRawScores decides which score is recorded for the round: the raw point total or
	/// the percentage of the assignment's optimal score.
	/// </summary>
	private void AddRoundData(FashionShowAvatar avatar)
	{
		if(_IsDisplayRawScores)
		{
			avatar._AssignmentScores.Add(avatar._NonOptimalScore);
		}
		else
		{
			avatar._AssignmentScores.Add(avatar._OptimalScore);
		}
	}
	
	
	
	// Compute the oponnets score
	public void ComputeOpponentsScore(float PlayersAdjustedScore)
	{
		// Builds a target for each opponent from the player's percentage score. Example: a player
		// score of 50 with variance 20 and limits 20..80 gives a range of 30..70. A draw such as
		// 47 is truncated to int, and with an assignment optimum of 40 the target becomes 47 * 40
		// / 100 = 18.8 raw points. A player score of 5 gives the range 20..25 instead.
		int avatarIndex = 0;
		foreach (FashionShowAvatar opponent in pInstance.pOpponents)
		{
			float min = Mathf.Max(PlayersAdjustedScore - _AIVariance, _AIMinScore);
			float max = Mathf.Min(PlayersAdjustedScore + _AIVariance, _AIMaxScore);
			
			// Compute the AI Avatar Score ranging from PlayersScore +/- _AIVariance
			opponent._OptimalScore = (int)UnityEngine.Random.Range(min, max);
			float avatarAdjustedScore = opponent._OptimalScore * FashionShowData.pInstance.GetCurrentAssignmentOptimalScore() / 100f;
			
			// Now Assign the Cloths to Avatar which are nearest to this score 
			AssignOpponentCloths(avatarAdjustedScore,  avatarIndex);

			avatarIndex++;
		}

	}
	
	/// <summary>
	/// Keeps path segments 1 and 2 of each asset name, so "X/Y/Z" becomes "Y/Z". Each asset name
	/// needs at least three segments. Slot 1 comes from Part.Geometry2 and is null when there is
	/// none. The result has the form read from avatar parts elsewhere, where the first segment is
	/// turned into a bundle URL by prefixing RS_SHARED/.
	/// </summary>
	private string[] GetAvatarGeometryFromStoreData(ItemsInStoreDataItemsAtStoreItem StoreItem)
	{
		if(StoreItem == null)
		{
			return null;
		}
		
		string[] assetNames = StoreItem.AssetName.Split('/');
		
		string[] assetNames2 = null;
		
		string[] geometries = new string[2];
		
		if(StoreItem.Part.Geometry2 != null)
		{
			assetNames2 = StoreItem.Part.Geometry2.Split('/');
		}
		
		geometries[0] = assetNames[1] + "/" + assetNames[2];
		
		if(assetNames2 != null)
		{
			geometries[1] = assetNames2[1] + "/" + assetNames2[2];
		}
		else
		{
			geometries[1] = null;
		}
		
		return geometries;
		
	}
	
	// Get the texture names of a store item
    private string[] GetAvatarTexturesFromStoreData(ItemsInStoreDataItemsAtStoreItem StoreItem)
	{
		if(StoreItem == null)
		{
			return null;
		}
		
		// Produces one entry per store texture, using the same rule of keeping segments 1 and 2 of
		// each name.
		string[] textures = new string[StoreItem.Texture.Length];
		int index = 0;
		foreach (ItemsInStoreDataItemsAtStoreItemTexture Texture in StoreItem.Texture)
		{
			string[] tempHolder = Texture.TextureName.Split('/');
			textures[index] = tempHolder[1] + "/" + tempHolder[2];
			index++;
		}
		
		return textures;
	}

	  
	// This function will compute the avatar cloths that will be worn by Opponent
	// These colths will be computed at random to match players score
	private float AssignOpponentCloths(float opponentNonOptimalScore, int AvatarIndex)
	{
			// First we assign avatar cloths to the opponent
			
			// These cloths will be chosen randomly but will be closest to he 
			// score of the player
			ItemsInStoreDataItemsAtStoreItem TopsItem = null;
			// The ...Item variables hold the best complete set found so far. The ...Item1
			// variables inside the loop hold the current trial set.
			ItemsInStoreDataItemsAtStoreItem LegsItem = null;
			ItemsInStoreDataItemsAtStoreItem FeetItem = null;
			ItemsInStoreDataItemsAtStoreItem HatItem = null;
		    
			// Per-slot points for the current trial, in _AvPartTypeList order (0 Feet, 1 Hat, 2
			// Legs, 3 Top). GetRandomAvatarPart writes into these slots through ref. When it
			// returns null, the slot keeps its earlier value.
			int[] OpponentCloths = new int[4];
		
			// Best total so far, starting at 0. The first complete set is therefore accepted when
			// its total lies within [0, 2 * target]. With a target of 18.8, a total of 30
			// (distance 11.2) is accepted, while a total of 40 (distance 21.2) is not, unless its
			// percentage is below _AIMinScore.
			float optimalScore = 0;
		
			// let us randomly find out parts _NumberOfIterations times
			for(int i = 0; i < _NumberOfIterations; i++)
			{
				// Each trial starts with a scoring item in every slot where one exists, then
				// lowers the total by replacing slots below.
				ItemsInStoreDataItemsAtStoreItem TopsItem1 = GetRandomAvatarPart("Top", true , ref OpponentCloths[3]);
		        ItemsInStoreDataItemsAtStoreItem LegsItem1 = GetRandomAvatarPart("Legs", true , ref OpponentCloths[2]);
		        ItemsInStoreDataItemsAtStoreItem HatItem1 = GetRandomAvatarPart("Hat", true , ref OpponentCloths[1]);
		        ItemsInStoreDataItemsAtStoreItem FeetItem1 = GetRandomAvatarPart("Feet", true , ref OpponentCloths[0]);
				
				// Now we have got  a set which has atleast one cloth as shortlisted one 
				// Then we replace other clothes as required to match opponent score
				int weight1 = UnityEngine.Random.Range(0, 100)%4; //random1 is to determine which one to ignore
				
				for(int j = 0; j < _AvPartTypeList.Length; j++)
				{
					if(j == weight1)continue; // Do not change important cloth
					
					// The total is recomputed before each replacement. A slot is swapped for a
					// mostly non-scoring item only while the total exceeds the target or the
					// percentage exceeds _AIMaxScore, and the percentage is still at least
					// _AIMinScore. As soon as that fails, the loop breaks and the remaining slots
					// keep their picks.
					int optimalcloth = OpponentCloths[0] + OpponentCloths[1] + OpponentCloths[2] + OpponentCloths[3];
					int optimalScorePercent = (int) (optimalcloth / FashionShowData.pInstance.GetCurrentAssignmentOptimalScore() * 100f);
					
					if( (optimalcloth > opponentNonOptimalScore || optimalScorePercent > _AIMaxScore) && optimalScorePercent >= _AIMinScore)
					{
						if(_AvPartTypeList[j]== "Top")
						{
							 TopsItem1 = GetRandomAvatarPart("Top", false , ref OpponentCloths[3]);
						}
						if(_AvPartTypeList[j]== "Legs")
						{
							 LegsItem1 = GetRandomAvatarPart("Legs", false, ref OpponentCloths[2] );
						}
						if(_AvPartTypeList[j]== "Hat")
						{
							 HatItem1 = GetRandomAvatarPart("Hat", false , ref OpponentCloths[1]);
						}
						if(_AvPartTypeList[j]== "Feet")
						{
							 FeetItem1 = GetRandomAvatarPart("Feet", false , ref OpponentCloths[0]);
						}
					}
					
					else
					{
						break;
					}
				
				}
				
				int currentOptimalScoreTotal = OpponentCloths[0] + OpponentCloths[1] + OpponentCloths[2] + OpponentCloths[3]; 	
				int currentOptimlaScorePercent = (int)(currentOptimalScoreTotal / FashionShowData.pInstance.GetCurrentAssignmentOptimalScore() * 100f);
				// After all randomizing we get cloth which are closed and match opponent score
				if(TopsItem1 != null && LegsItem1 != null && HatItem1 != null && FeetItem1 != null)
				{
					if( Mathf.Abs(opponentNonOptimalScore - currentOptimalScoreTotal) <= Mathf.Abs(opponentNonOptimalScore - optimalScore) || currentOptimlaScorePercent < _AIMinScore)
					{ 	
						optimalScore = currentOptimalScoreTotal;
						TopsItem = TopsItem1;
						LegsItem = LegsItem1;
						HatItem = HatItem1;
						FeetItem = FeetItem1;
						pOpponents[AvatarIndex]._ScoreHat = OpponentCloths[1];
						pOpponents[AvatarIndex]._ScoreTops = OpponentCloths[3];
						pOpponents[AvatarIndex]._ScoreFeet = OpponentCloths[0];
						pOpponents[AvatarIndex]._ScoreLegs = OpponentCloths[2];
						pOpponents[AvatarIndex]._OptimalScore = currentOptimlaScorePercent;
						pOpponents[AvatarIndex]._NonOptimalScore = currentOptimalScoreTotal;
					}
				}		
			}
			
			// We have set the cloths now, now apply the cloths to avatar
			// Using the AvatarData.Merge
			if(AIAvatarDataXML != null)
			{
				
				// Starts from the AI look at pOpponentPlayerNameIndex, cloned so the cached AI
				// data is not modified. TempCopy is merged first with that clone, then with a
				// clone of the opponent's instance, which MakeDefault has just reset.
				AvatarData AIAvatarCopy = CloneAvatarData(AIAvatarDataXML[pOpponentPlayerNameIndex]);
				
				//Create Avatar with loaded XML data
				if(AIAvatarCopy != null)
				{
					AvatarData TempCopy = new AvatarData(AvatarData.VERSION_OFFSET_VALUE);
					
					// Create AvatarData
					AvatarData.MakeDefault(pOpponents[AvatarIndex]._InstanceInfo.mInstance);
					
					AvatarData.Merge(TempCopy, AIAvatarCopy);
					AvatarData.Merge(TempCopy, CloneAvatarData(pOpponents[AvatarIndex]._InstanceInfo.mInstance));
				
					// Only parts whose type matches a chosen item get that item's geometry and
					// textures. All other parts keep their merged values.
					foreach(AvatarDataPart part in TempCopy.Part)
					{
						if(part.PartType == "Top")
						{
							if(TopsItem != null)
							{
								part.Geometries = GetAvatarGeometryFromStoreData(TopsItem);
								part.Textures = GetAvatarTexturesFromStoreData(TopsItem);
							}
						}
						
						if(part.PartType == "Legs")
						{
							if(LegsItem != null)
							{
								part.Geometries = GetAvatarGeometryFromStoreData(LegsItem);
								part.Textures = GetAvatarTexturesFromStoreData(LegsItem);
							}
						}
						
						if(part.PartType == "Hat")
						{
							if(HatItem != null)
							{
								part.Geometries = GetAvatarGeometryFromStoreData(HatItem);
								part.Textures = GetAvatarTexturesFromStoreData(HatItem);
							}
						}
						
						if(part.PartType == "Feet")
						{
							if(FeetItem != null)
							{
								part.Geometries = GetAvatarGeometryFromStoreData(FeetItem);
								part.Textures = GetAvatarTexturesFromStoreData(FeetItem);
							}
						}

					}
		     	
					// Now Apply it to Avatar
					pOpponents[AvatarIndex]._InstanceInfo.mInstance = TempCopy;
					// Replaces the opponent's instance data with TempCopy and applies it to the
					// opponent GameObject.
					UpdateAvatar(pOpponents[AvatarIndex]._InstanceInfo);
				}
				else
				{
					Debug.LogError("AI Avatars default clothing details not loaded");	
				}
			}
		
			// The accepted raw total, or 0 if no complete set was ever accepted.
			// ComputeOpponentsScore does not use this value.
			return optimalScore;
	}
	
	/// <summary>
	/// Merges a clone of the default clothing with a clone of the player's current data, blanks the
	/// hat and applies the result to the player. When isComputeScores is true, it also clears the
	/// hat geometry at the head joint and rescores the player from the default clothing.
	/// </summary>
	public void AssignDefaultClothsToAvatar(FashionShowAvatar avatar, bool isComputeScores)
	{
		if(PlayerDefaultClothingXML != null)
		{
			AvatarData TempCopy = new AvatarData(AvatarData.VERSION_OFFSET_VALUE);
			
			AvatarData.Merge(TempCopy, CloneAvatarData(PlayerDefaultClothingXML));
			AvatarData.Merge(TempCopy, CloneAvatarData(pAvatar._InstanceInfo.mInstance));
			
			foreach(AvatarDataPart part in TempCopy.Part)
			{			
				// Only the first Hat part is changed. Its Geometries array must already hold at
				// least one entry.
				if(part.PartType == "Hat"){
					part.Geometries[0] = "NULL";
					break;
				}
			}
			
			// Now Apply it to Avatar
			mAvatar._InstanceInfo.mInstance = TempCopy;
			UpdateAvatar(mAvatar._InstanceInfo);
			
			// Player assets are loaded
			if(isComputeScores)
			{
				AvatarData.ApplyAvatarGeometry(mAvatar._Avatar, "NULL", "Legs/Root_J/Top/Root_Con/Spine01_J/Spine02_J/Spine03_J/Neck_J/Head_Con",
					"Hat", true, null, null );
			
				ResetScores(mAvatar);
				
				// If the current collection has no store, the method returns right after
				// ResetScores, so the slot scores and percentage stay at zero.
				StoreData storeData = ItemsInStoreData.FindStore(FashionShowData.pInstance.GetStoreID(FashionShowData.pInstance.pCurrentCollectionName));
				
				if(storeData == null)
					return;
				
				foreach(AvatarDataPart part in PlayerDefaultClothingXML.Part)
				{			
					if(part.PartType == "Top")
					{
						StoreCategoryData  category = storeData.FindCategoryData("AvatarTop");
						if( category != null )
						{
							// Find the item in store
							if( category.mItems != null )
							{
								foreach( ItemsInStoreDataItemsAtStoreItem item in category.mItems )
								{
									// Items are matched by substring: the asset name must contain
									// the part's first geometry and the item's first texture name
									// must contain the part's first texture. Each match overwrites
									// the slot score, so the last matching item wins.
									if(item.AssetName.Contains(part.Geometries[0]) && item.Texture[0].TextureName.Contains(part.Textures[0]))
									{
										mAvatar._ScoreTops = GetItemPoints(item);
									}
								}
							}
								
						}
					}
					else if(part.PartType == "Legs")
					{
						StoreCategoryData  category = storeData.FindCategoryData("AvatarLeg");
						if( category != null )
						{
							// Find the item in store
							if( category.mItems != null )
							{
								foreach( ItemsInStoreDataItemsAtStoreItem item in category.mItems )
								{
									if(item.AssetName.Contains(part.Geometries[0]) && item.Texture[0].TextureName.Contains(part.Textures[0]))
									{
										mAvatar._ScoreLegs = GetItemPoints(item);
									}
								}
							}
								
						}
					}
					else if(part.PartType == "Feet")
					{
						StoreCategoryData  category = storeData.FindCategoryData("AvatarFeet");
						if( category != null )
						{
							// Find the item in store
							if( category.mItems != null )
							{
								foreach( ItemsInStoreDataItemsAtStoreItem item in category.mItems )
								{
									if(item.AssetName.Contains(part.Geometries[0]) && item.Texture[0].TextureName.Contains(part.Textures[0]))
									{
										mAvatar._ScoreFeet = GetItemPoints(item);
									}
								}
							}
								
						}
					}
					else if(part.PartType == "Hat")
					{
						StoreCategoryData  category = storeData.FindCategoryData("AvatarHat");
						if( category != null )
						{
							// Find the item in store
							if( category.mItems != null )
							{
								foreach( ItemsInStoreDataItemsAtStoreItem item in category.mItems )
								{
									if(item.AssetName.Contains(part.Geometries[0]) && item.Texture[0].TextureName.Contains(part.Textures[0]))
									{
										mAvatar._ScoreHat = GetItemPoints(item);
									}
								}
							}
								
						}
					}
					
				}
				
				// Sets the raw total and its percentage of the current assignment's optimal score,
				// truncated to int.
				int nonOptimalTotal = mAvatar._ScoreTops + mAvatar._ScoreLegs + mAvatar._ScoreHat + mAvatar._ScoreFeet;
				
				mAvatar._NonOptimalScore = nonOptimalTotal; 
				mAvatar._OptimalScore =  (int)(nonOptimalTotal / FashionShowData.pInstance.GetCurrentAssignmentOptimalScore() * 100f);
			}
		}
		else
		{
			Debug.LogError("Avatar default clothings not loaded");	
		}
		
	}
	
	/// <summary>
	/// Zeroes the four slot scores and the percentage. The raw total and gesture points are left
	/// unchanged here; ClearPlayerScores resets those.
	/// </summary>
	private void ResetScores(FashionShowAvatar avatar)
	{
		avatar._OptimalScore = 0;
		avatar._ScoreFeet = 0;
		avatar._ScoreHat = 0;
		avatar._ScoreLegs = 0;
		avatar._ScoreTops = 0;
	}
	
	// This function is similar to FashionShowData.GetItemRandomAtCategory
	// but, it handles a difference.
	// min Point Avatar Should have some cloths with non zero score in them too
	// or say not all cloths should have extreemely low score
	// Adding all cloths with non zero score
	// if there are none, then just log non matching items
	// and then using random function get the result
	// Precedence - will choose cloths with non zero scores before considering non matching items
	public ItemsInStoreDataItemsAtStoreItem GetRandomAvatarPart(string Type, bool isPriorityToShortlistedItems, ref int score)
	{
		// Splits the slot's store items into two groups. Items matching any assignment category or
		// attribute go into NonZeroList, with their summed points at the same index in
		// NonZeroListScoreList; all other items go into ZeroList. An item that matches only
		// zero-point entries still counts as matching.
		List<ItemsInStoreDataItemsAtStoreItem> NonZeroList = new List<ItemsInStoreDataItemsAtStoreItem>();
		List<ItemsInStoreDataItemsAtStoreItem> ZeroList = new List<ItemsInStoreDataItemsAtStoreItem>();
		List<ItemsInStoreDataItemsAtStoreItem> ItemList = null;	
		List<int> NonZeroListScoreList = new List<int>();
		// The store is chosen by the current collection's store ID. A missing store, missing
		// assignment categories, an unknown Type or a missing category list returns null and
		// leaves score unchanged.
		StoreData storeData = ItemsInStoreData.FindStore(FashionShowData.pInstance.GetStoreID(FashionShowData.pInstance.pCurrentCollectionName));
		
		if(storeData == null)
			return null;

		//get the assignment categories and assignment attributes
		FashionShowDataFashionCollectionAssignmentCategory[] mCategory = FashionShowData.pInstance.GetCurrentAssignmentCategories();
		FashionShowDataFashionCollectionAssignmentAttribute[] mAttribute = FashionShowData.pInstance.GetCurrentAssignmentAttributes();

		if(mCategory == null)
			return null;

		// Search in the store to get the Item List
		if (Type == "Top")
		{
			StoreCategoryData  category = storeData.FindCategoryData("AvatarTop");
			
			if( category != null )
			{
				// Find the item in store
				if( category.mItems != null )
				{
					ItemList = category.mItems;
				}
			}
		}
		
		else if(Type == "Legs")
		{
			StoreCategoryData  category = storeData.FindCategoryData("AvatarLeg");
			
			if( category != null )
			{
				// Find the item in store
				if( category.mItems != null )
				{
					ItemList = category.mItems;
				}
			}
		}
		
		else if(Type == "Feet")
		{
			StoreCategoryData  category = storeData.FindCategoryData("AvatarFeet");
			
			if( category != null )
			{
				// Find the item in store
				if( category.mItems != null )
				{
					ItemList = category.mItems;
				}
			}
		}
		else if(Type == "Hat")
		{
			StoreCategoryData  category = storeData.FindCategoryData("AvatarHat");
			
			if( category != null )
			{
				// Find the item in store
				if( category.mItems != null )
				{
					ItemList = category.mItems;
				}
			}
		}
		else
		{
			return null;
		}

		// If it is empty then we return
		if(ItemList == null)
			return null;

		foreach(ItemsInStoreDataItemsAtStoreItem item in ItemList)
		{
			// If cloths are shortlisted we add them...
			// We count the score for that cloth
			bool isCategory = false;
			int optimalScore = 0;

			// Names are compared case-insensitively. An assignment category is added once for
			// every item category it matches.
			foreach(ItemsInStoreDataItemsAtStoreItemCategory ItemCategory in item.Category)
			{
				foreach(FashionShowDataFashionCollectionAssignmentCategory category in mCategory)
				{
					if(category.ItemName.Equals(ItemCategory.CategoryName, StringComparison.OrdinalIgnoreCase))
					{
						optimalScore += category.Points;
						isCategory = true;
					}
				}
			}

			bool isAttribute = false;
			if(mAttribute != null)
			{
				foreach(ItemAttribute ItemAttribute in item.Attribute)
				{
					foreach(FashionShowDataFashionCollectionAssignmentAttribute attribute in mAttribute)
					{
						if(attribute.ItemName.Equals(ItemAttribute.AttributeName, StringComparison.OrdinalIgnoreCase))
						{
							optimalScore += attribute.Points;
							isAttribute = true;
						}
					}
				}
			}
			
			if(isAttribute || isCategory){
				NonZeroList.Add(item);
				NonZeroListScoreList.Add(optimalScore);
			}
			else
			{
				ZeroList.Add(item);
			}
		}

		// In priority mode, a matching item is picked uniformly if any exist. Otherwise a
		// non-matching item is picked with score 0, or null is returned if the store category is
		// empty.
		if(isPriorityToShortlistedItems)
		{
				// Attempt to Pick one from shortlisted items first
				int RandomItemNumber;
				if(NonZeroList.Count > 0)
				{
					RandomItemNumber = UnityEngine.Random.Range(0, NonZeroList.Count);
					score = NonZeroListScoreList[RandomItemNumber];
					return NonZeroList[RandomItemNumber];
				}
				// Attempt to Pick one from Non Matching Cateogories
				else if(ZeroList.Count>0)
				{
					RandomItemNumber = UnityEngine.Random.Range(0, ZeroList.Count);
					score = 0;
					return ZeroList[RandomItemNumber];
				}
				else
					return null;
		}
		// Range(0, 100) % 7 == 0 holds for 15 of the 100 values, so about 15% of calls return a
		// matching item. Otherwise a non-matching item is returned, or null if there are none,
		// even when matching items exist.
		if( NonZeroList.Count > 0 && UnityEngine.Random.Range(0, 100) % 7 == 0)
		{
				// Occasionally pick one from shortlisted items
				int RandomItemNumberNonZero = UnityEngine.Random.Range(0, NonZeroList.Count);
				score = NonZeroListScoreList[RandomItemNumberNonZero];
				return NonZeroList[RandomItemNumberNonZero];
		}
		else if(ZeroList.Count > 0)
		{
			int RandomItemNumber = UnityEngine.Random.Range(0, ZeroList.Count);
			score = 0;
			return ZeroList[RandomItemNumber];
		}
		else
				return null;
	}
	
	/// <summary>
	/// Uses the same scoring as GetRandomAvatarPart. For example, with assignment categories A=5
	/// and B=3 and attribute C=2, an item tagged A, B and C is worth 10. A null category or
	/// attribute list adds nothing.
	/// </summary>
	private int GetItemPoints(ItemsInStoreDataItemsAtStoreItem Item)
	{
		int result = 0;
		if(FashionShowData.pInstance.GetCurrentAssignmentCategories() != null)
		{
			foreach(FashionShowDataFashionCollectionAssignmentCategory category in FashionShowData.pInstance.GetCurrentAssignmentCategories())
			{
				foreach(ItemsInStoreDataItemsAtStoreItemCategory ItemCategory in Item.Category)
				{		
					if(category.ItemName.Equals(ItemCategory.CategoryName, StringComparison.OrdinalIgnoreCase))
					{
						result += category.Points;
					}
				}
			}
		}
		if(FashionShowData.pInstance.GetCurrentAssignmentAttributes() != null)
		{
			foreach(FashionShowDataFashionCollectionAssignmentAttribute attribute in FashionShowData.pInstance.GetCurrentAssignmentAttributes())
			{
				foreach(ItemAttribute ItemAttribute in Item.Attribute)
				{		
					if(attribute.ItemName.Equals(ItemAttribute.AttributeName, StringComparison.OrdinalIgnoreCase))
					{
						result += attribute.Points;
					}
				}
			}
		}
		
		return result;
	}

	private void GetDefaultCloths()
	{
		// Snapshot of the player's data taken during setup and restored by
		// ApplyOriginalAvatarParts. It is cloned so that replacing the live parts during the show
		// does not alter it.
		OriginalAvatarCloths.mInstance = CloneAvatarData(pAvatar._InstanceInfo.mInstance);
		OriginalAvatarCloths.mAvatar = mAvatar._Avatar;
	}
	
	/// <summary>
	/// Builds a new part array with new AvatarDataPart objects. Geometry, texture and offset arrays
	/// are duplicated with Array.Clone, which copies elements shallowly. A null input yields a new
	/// AvatarData whose Part is left as the constructor sets it. A null part becomes an empty
	/// AvatarDataPart.
	/// </summary>
	public AvatarData CloneAvatarData(AvatarData data)
	{
		 AvatarData retValue = new AvatarData();
		 if(data != null)
		 {
		 	AvatarDataPart[] TempDataPartHolder = new AvatarDataPart[data.Part.Length];
		 	for(int i = 0; i < TempDataPartHolder.Length; i++)
		 	{
				TempDataPartHolder[i] = new AvatarDataPart();	
				if(data.Part[i] != null) 
				{
					TempDataPartHolder[i].PartType = (string)data.Part[i].PartType.Clone();
					if(data.Part[i].Geometries != null)
					{
						TempDataPartHolder[i].Geometries = (string[])data.Part[i].Geometries.Clone();
					}
					if(data.Part[i].Offsets != null)
					{
						TempDataPartHolder[i].Offsets = (AvatarDataPartOffset[])data.Part[i].Offsets.Clone();
					}
					if(data.Part[i].Textures != null)
					{
						TempDataPartHolder[i].Textures = (string[])data.Part[i].Textures.Clone();
					}
				}
		 	}
		 	retValue.Part = TempDataPartHolder;
		 }
		 return retValue;
	}
	
	// This is region is for original avatar cloths storing and restoring ...
	// Each time fashion show is exitted - we restore the original avatar cloths
	public void ApplyOriginalAvatarParts()
	{
		// Does nothing unless the player object exists. It reactivates that object, applies the
		// snapshot to the GameObject recorded in setup, and gives the global AvatarData a cloned
		// copy of the snapshot parts.
		if(AvAvatar.pObject != null)
		{
			AvAvatar.pObject.SetActiveRecursively(true);
			UpdateAvatar(OriginalAvatarCloths);
			AvatarData DataClone = CloneAvatarData(OriginalAvatarCloths.mInstance);
			AvatarData.pInstance.Part = DataClone.Part;
		}
	}

	public void ExitFashionShow()
	{
		// The original clothing is restored before part assets are released and the next level is
		// loaded with the exit marker as its start location.
		ApplyOriginalAvatarParts();
		ShowDressingRoom( false );
		ShowCollectionMenu( false );
		ShowJudges( false );
		
		AvPartAssets.Release();
		AvAvatar.pStartLocation = "PfMarker_SbFashionShowExit";
		RsResourceManager.LoadLevel("ScubaHub");
	}


	/// <summary>
	/// Only checks that the part type at pidx has a category ID, logging an error when the ID is 0.
	/// </summary>
	internal void AddDefaultItems(int pidx)
	{
		string category = _AvPartTypeList[pidx];
		int id = AvatarData.GetCategoryID( category);
		if (id == 0)
		{
			Debug.LogError("Cannot find category ID for " + category);
			return;
		}
	}
	
	/// <summary>
	/// For every store item in the category of part type pidx, adds a variation and a style to that
	/// part's asset data and loads it.
	/// </summary>
	internal void AddStoreItems(StoreData sdata, int pidx)
	{
		string category = _AvPartTypeList[pidx];
		int id = AvatarData.GetCategoryID( category);
		if (id == 0)
		{
			Debug.LogError("Cannot find category ID for " + category);
			return;
		}
		
		StoreCategoryData scat = sdata.FindCategoryData(id);
		if (scat == null || scat.mItems == null)		
		{
			return;
		}
		
		foreach (ItemsInStoreDataItemsAtStoreItem sitem in scat.mItems)
		{
			AvPart.Variation variation = AvPartAssets.GetPartData(_AvPartTypeList[pidx]).AddVariation( sitem);
			((AvPart.StyleContainer)variation).AddStyle( sitem);
			variation.Load();
		}
	}
	
	internal void InitializeAIAvatarItems()
	{
		mIsAIDefaultInitializing = true;
		// Unloads the bundle for the previous opponent index before a new index is drawn below.
		RsResourceManager.Unload ( _AIDefaultAssetBundleList[pOpponentPlayerNameIndex]);
		ArrayList loadingRequestArrayList = new ArrayList();
		
		// random player name index
		pOpponentPlayerNameIndex = UnityEngine.Random.Range(0, AIAvatarDataXML.Length);
		
		AvatarData loadedAvatarData = AIAvatarDataXML[pOpponentPlayerNameIndex];
		//Create Avatar with loaded XML data
		if(loadedAvatarData != null)
		{
			
			// Collects each distinct bundle URL, formed from the first segment of a geometry or
			// texture path with RS_SHARED/ prefixed. Entries equal to "__EMPTY__" or "NULL" are
			// skipped.
			foreach(AvatarDataPart part in loadedAvatarData.Part)
			{
								
				foreach(string str in part.Geometries)
				{
					if(str != "__EMPTY__" && str != "NULL")
					{
						string[] AssetNames = str.Split('/');
						if(!loadingRequestArrayList.Contains("RS_SHARED/" + AssetNames[0]))
							loadingRequestArrayList.Add("RS_SHARED/" + AssetNames[0]);
					}
				}
				
				foreach(string str in part.Textures)
				{
					if(str != "__EMPTY__" && str != "NULL")
					{
						string[] AssetNames = str.Split('/');
						if(!loadingRequestArrayList.Contains("RS_SHARED/" +AssetNames[0]))
							loadingRequestArrayList.Add("RS_SHARED/" + AssetNames[0]);
					}
				}
			}
			
			// The counter is set before the first Load call, so every completion, including one
			// reported during a Load call, counts against the full batch.
			if(loadingRequestArrayList.Count > 0)
			{
				mAssetsPending = loadingRequestArrayList.Count;
			}
			
			foreach(string loadingRequest in loadingRequestArrayList)
			{
				RsResourceManager.Load(loadingRequest, OnAIAvatarResLoadingEvent);
			}
		}
		else
		{
			Debug.LogError("AI Avatars default clothing details not loaded");	
		}	
		
	}
	
	/// <summary>
	/// Requests the bundles used by both the default clothing and the player's live parts, without
	/// duplicates. Each one is also recorded as always used, so RemoveRarelyUsedParts will not
	/// unload it.
	/// </summary>
	internal void InitializeDefaultAvatarItems()
	{
		if(PlayerDefaultClothingXML != null)
		{
			
			ArrayList loadingRequestArrayList = new ArrayList();
			
			foreach(AvatarDataPart part in PlayerDefaultClothingXML.Part)
			{
								
				foreach(string str in part.Geometries)
				{
					if(str != "__EMPTY__" && str != "NULL")
					{
						string[] AssetNames = str.Split('/');
						if(!loadingRequestArrayList.Contains("RS_SHARED/" + AssetNames[0]))
							loadingRequestArrayList.Add("RS_SHARED/" + AssetNames[0]);
					}
				}
				
				foreach(string str in part.Textures)
				{
					if(str != "__EMPTY__" && str != "NULL")
					{
						string[] AssetNames = str.Split('/');
						if(!loadingRequestArrayList.Contains("RS_SHARED/" +AssetNames[0]))
							loadingRequestArrayList.Add("RS_SHARED/" + AssetNames[0]);
					}
				}
			}
			
			AvatarDataPart[] PlayerAvatarDataLiveArray = pAvatar._InstanceInfo.mInstance.Part;
			foreach(AvatarDataPart part in PlayerAvatarDataLiveArray)
			{
								
				foreach(string str in part.Geometries)
				{
					if(str != "__EMPTY__" && str != "NULL")
					{
						string[] AssetNames = str.Split('/');
						if(!loadingRequestArrayList.Contains("RS_SHARED/" + AssetNames[0]))
							loadingRequestArrayList.Add("RS_SHARED/" + AssetNames[0]);
					}
				}
				
				foreach(string str in part.Textures)
				{
					if(str != "__EMPTY__" && str != "NULL")
					{
						string[] AssetNames = str.Split('/');
						if(!loadingRequestArrayList.Contains("RS_SHARED/" +AssetNames[0]))
							loadingRequestArrayList.Add("RS_SHARED/" + AssetNames[0]);
					}
				}
			}
			
			if(loadingRequestArrayList.Count > 0)
			{
				mDefaultAssetsPending = loadingRequestArrayList.Count;
			}
			
			foreach(string loadingRequest in loadingRequestArrayList)
			{
				AddToAlwaysUsedPart( loadingRequest );
				RsResourceManager.Load(loadingRequest, OnDefaultAvatarResLoadingEvent);
			}
		}
		else
		{
			Debug.LogError("Avatar default clothings not loaded");	
		}		
	}
	
	public void OnAIAvatarResLoadingEvent(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject )
	{
		switch ( inEvent )
		{
			// COMPLETE and ERROR both lower the count.
			case RsResourceLoadEvent.COMPLETE:
			case RsResourceLoadEvent.ERROR:
				--mAssetsPending;
				break;
		}
		
		// The flag is cleared first, so later events for this batch do nothing. The opponents are
		// then scored against the player's percentage and the game moves to the catwalk.
		if(mAssetsPending <= 0 && mIsAIDefaultInitializing)
		{
			mIsAIDefaultInitializing = false;
			ComputeOpponentsScore(pAvatar._OptimalScore);
			pGameState = GameStates.Catwalk;
		}

	}
	
	public void OnDefaultAvatarResLoadingEvent(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject )
	{
		switch ( inEvent )
		{
			case RsResourceLoadEvent.COMPLETE:
			case RsResourceLoadEvent.ERROR:
				--mDefaultAssetsPending;
				break;
		}
		
		// Every event that arrives while the counter is at or below zero schedules another
		// DisplayDefaultClothing call, each one 2 seconds later, through Invoke by method name.
		if(mDefaultAssetsPending <= 0 && PlayerDefaultClothingXML != null)
		{
			Invoke("DisplayDefaultClothing", 2.0f);
		}

	}
	
	public void DisplayDefaultClothing()
	{
		if(PlayerDefaultClothingXML != null)
			AssignDefaultClothsToAvatar( pAvatar, false);	
	}
	
	// Tells whether AI avatar assets are still loading
	public bool isAssetsLoading()
	{
		// Returns true while any AI bundle is still pending or isMasterScoringTableLoading is set.
		// For example, mAssetsPending 2 gives true, and 0 with the flag clear gives false.
		return (mAssetsPending <= 0 && !isMasterScoringTableLoading) ? false:true;
	}
	
	// Applies the instance data to the avatar object, part by part
	internal void UpdateAvatar(AvatarData.InstanceInfo info)
	{
		// For avatars whose AvAvatarProperties is not primary, the alpha-blend shaders are used
		// and the skin comes from the first Skin texture, which also becomes _DefaultSkin. If
		// there is no usable skin texture, the existing _DefaultSkin is used. Primary avatars get
		// null shaders with shaderLayers left true.
		GameObject avatar = info.mAvatar;
		AvatarData avatarData = info.mInstance;
	
		if (avatar != null)
		{
			Shader avatarShader = null;
			Shader faceShader = null;
			bool shaderLayers = true;
			
			AvAvatarProperties prop = (AvAvatarProperties)avatar.GetComponent(typeof(AvAvatarProperties));
			
			Texture skinTexture = null;
			
			if((prop != null) && (!(prop._Primary)))
			{
				avatarShader = Shader.Find ("Player-4Layer-AlphaBlend");
				faceShader = Shader.Find ("Player-2Layer-AlphaBlend");
				shaderLayers = false;
				
				foreach (AvatarDataPart part in avatarData.Part)
				{
					if (part.PartType.Equals ("Skin", StringComparison.OrdinalIgnoreCase) && part.Textures.Length > 0)
					{
						string tex = part.Textures[0];
						if (tex != null && tex != "__EMPTY__" && !tex.Equals("NULL", StringComparison.OrdinalIgnoreCase))
						{
							skinTexture = (Texture) RsResourceManager.LoadAssetFromBundle("RS_SHARED/"+ tex);
						}
					}
				}
				
				if(skinTexture != null)
				{
					prop._DefaultSkin = skinTexture;
				}
				else
				{
				 // eg: there is no skin part
				 // or it may be null
					skinTexture = prop._DefaultSkin;
				}
			}
			
			// Null parts are skipped. Head parts get avatarShader and all other parts get
			// faceShader.
			foreach (AvatarDataPart part in avatarData.Part)
			{
				if (part == null)
				{
					continue;
				}

				if (part.PartType.Equals("Head", StringComparison.OrdinalIgnoreCase))
				{
					UpdateAvatarPart (avatar, part, avatarShader, skinTexture, shaderLayers);
				}
				else
				{
					UpdateAvatarPart (avatar, part, faceShader, skinTexture, shaderLayers);
				}
			}
		}
	}
	
	/// <summary>
	/// Copies the serialized collection, assignment, category and attribute fields into a new
	/// FashionShowData. An empty collection array leaves FashionCollection unset. Null category or
	/// attribute arrays stay null, and GetRandomAvatarPart returns null when the categories are
	/// null.
	/// </summary>
	private  FashionShowData ReconstructFashionShowXMLData(FashionXMLInfo info)
	{
		FashionShowData result = new FashionShowData();
		
		if(info.fashionCollectionField.Length > 0)
		{
			result.FashionCollection = new FashionShowDataFashionCollection[info.fashionCollectionField.Length];
			for(int i = 0; i < info.fashionCollectionField.Length; i++)
			{
				result.FashionCollection[i] = new FashionShowDataFashionCollection();
				result.FashionCollection[i].CollectionDisplayName = info.fashionCollectionField[i].collectionDisplayNameField;
				result.FashionCollection[i].CollectionLevelID = info.fashionCollectionField[i].collectionLevelIDField;
				result.FashionCollection[i].StoreID = info.fashionCollectionField[i].storeIDField;
				result.FashionCollection[i].MembersOnly = info.fashionCollectionField[i].membersOnlyField;
				result.FashionCollection[i].Assignment = new FashionShowDataFashionCollectionAssignment[info.fashionCollectionField[i].assignmentField.Length];
				for(int j = 0; j <info.fashionCollectionField[i].assignmentField.Length; j++)
				{
					FSDataFashionCollectionAssignment assignmentData = info.fashionCollectionField[i].assignmentField[j];
					result.FashionCollection[i].Assignment[j] = new FashionShowDataFashionCollectionAssignment();
					result.FashionCollection[i].Assignment[j].LevelDifficulty = assignmentData.levelDifficultyField;
					result.FashionCollection[i].Assignment[j].DisplayText = assignmentData.displayTextField;
					result.FashionCollection[i].Assignment[j].OptimalScore = assignmentData.optimalScoreField;
					if(assignmentData.categoryField != null)
						result.FashionCollection[i].Assignment[j].Category = new FashionShowDataFashionCollectionAssignmentCategory[assignmentData.categoryField.Length];
					if(assignmentData.attributeField != null)
						result.FashionCollection[i].Assignment[j].Attribute = new FashionShowDataFashionCollectionAssignmentAttribute[assignmentData.attributeField.Length];
					
					if(assignmentData.categoryField != null)
					{
						for(int k = 0; k < assignmentData.categoryField.Length; k++)
						{
							FSDataFashionCollectionAssignmentCategory categoryData = assignmentData.categoryField[k];
							result.FashionCollection[i].Assignment[j].Category[k] = new FashionShowDataFashionCollectionAssignmentCategory();
							result.FashionCollection[i].Assignment[j].Category[k].ItemName = categoryData.itemNameField;
							result.FashionCollection[i].Assignment[j].Category[k].Points = categoryData.pointsField;
						}
					}
					if(assignmentData.attributeField != null)
					{
						for(int k = 0; k < assignmentData.attributeField.Length; k++)
						{
							FSDataFashionCollectionAssignmentAttribute attributeData = assignmentData.attributeField[k];
							result.FashionCollection[i].Assignment[j].Attribute[k] = new FashionShowDataFashionCollectionAssignmentAttribute();
							result.FashionCollection[i].Assignment[j].Attribute[k].ItemName = attributeData.itemNameField;
							result.FashionCollection[i].Assignment[j].Attribute[k].Points = attributeData.pointsField;
						}
					}
				}
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Geometry and texture arrays are assigned by reference, while offsets are copied into new
	/// objects. Code that edits the result clones it first with CloneAvatarData.
	/// </summary>
	private  AvatarData ReconstructFashionAvatarXMLData(AvatarXMLInfo info)
	{
		AvatarData result = new AvatarData();
		result.Part = new AvatarDataPart[info.partField.Length];
		
		for(int i = 0; i < info.partField.Length; i++)
		{
			result.Part[i] = new AvatarDataPart();
			result.Part[i].PartType = info.partField[i].partTypeField;
			result.Part[i].Geometries = info.partField[i].geometriesField;
			result.Part[i].Textures = info.partField[i].texturesField;
			if(info.partField[i].offsetsField != null)
			{
				result.Part[i].Offsets = new AvatarDataPartOffset[info.partField[i].offsetsField.Length];
				for( int j = 0; j < info.partField[i].offsetsField.Length; j++)
				{
					result.Part[i].Offsets[j] = new AvatarDataPartOffset();
					result.Part[i].Offsets[j].X = info.partField[i].offsetsField[j].xField;
					result.Part[i].Offsets[j].Y = info.partField[i].offsetsField[j].yField;
					result.Part[i].Offsets[j].Z = info.partField[i].offsetsField[j].zField;
				}
			}
			
		}
		return result;
	}
	
	/// <summary>
	/// Walks the whole hierarchy recursively and queues the clip on every object whose Animation
	/// component has a clip by that name.
	/// </summary>
	public void CrossFadeQueued(GameObject animObject, string anim, float fadelength, QueueMode queueMode)
	{
		if((animObject.animation != null) &&  (animObject.animation.GetClip(anim) != null))
		{
			animObject.animation.CrossFadeQueued(anim, fadelength, queueMode);
		}
		
		foreach(Transform child in animObject.transform)
		{
			CrossFadeQueued(child.gameObject, anim, fadelength, queueMode);
		}
	}
	
		/// <summary>
		/// Resets assignment data and the full score history. The dressing room UI is rebuilt only
		/// when the selected collection differs from mPreviousCollectionName: the old object is
		/// destroyed and a new one is instantiated from _DressingRoomPrefab.
		/// </summary>
		public void RestartDressingRoom()
	{
		FashionShowData.pInstance.ResetAssignmentData();
		ClearPlayerScores(true);
		
		if(mPreviousCollectionName != FashionShowData.pInstance.pCurrentCollectionName)
		{
			// Clear Previous Items loaded in dressing room
			ClearDressingRoomLoadedItems();
			
			if(mUiDressingRoom != null)
				Destroy (mUiDressingRoom.gameObject);
			
			GameObject ui = (GameObject)Instantiate(_DressingRoomPrefab);
			
			ui.name = "PfUiDressingRoom";
			ui.transform.parent = GameObject.Find("DressingRoom").transform;
			
			mUiDressingRoom = (UiDressingRoom)ui.GetComponent(typeof(UiDressingRoom)) as UiDressingRoom;
	
		} 
		
		pIsRestartDressingRoom = false;
	}
	
	/// <summary>
	/// Releases part assets and store data, unloads the bundle found at the previous collection's
	/// position in the collection names, then unloads rarely used parts.
	/// </summary>
	private void ClearDressingRoomLoadedItems()
	{
		AvPartAssets.Release();
		
		ItemsInStoreData.RemoveAllStoreData();
		
		string[] assetNames = FashionShowData.pInstance.GetCollectionNames();
		for(int i = 0; i < assetNames.Length - 1; i++)
		{
			if(assetNames[i] == mPreviousCollectionName)
			{
				RsResourceManager.Unload(_CollectionAssetBundleList[i]);
			}
		}
		
		RemoveRarelyUsedParts();
	}
	
	void AddToAlwaysUsedPart(string inURL)
	{
		if(!mPartsListAlwaysUsed.Contains(inURL))
		{
			mPartsListAlwaysUsed.Add(inURL);
		}
	}
	
	void UpdateRarelyUsedParts()
	{
		mPartsListRarelyUsed.Clear();
		// Each geometry name needs at least two '/' segments. The first two are stored once each
		// as the bundle key.
		GameObject avparts =  GameObject.Find("AvatarAssets");
		if(avparts != null)
		{
			AvPartAssets assets = (AvPartAssets) avparts.GetComponent(typeof(AvPartAssets)) as AvPartAssets;
			if(assets !=null && assets._PartInfo !=null)
			{
				foreach(AvPart part in assets._PartInfo)
				{
					if(part._Variations != null)
					{
						foreach(AvPart.Variation variation in part._Variations)
						{
							foreach(AvPart.Geometry geo in variation._Geometry)
							{
								string []tmpArray = geo._Name.Split('/');
								if(!mPartsListRarelyUsed.Contains(tmpArray[0] + "/" + tmpArray[1]))
								{
									mPartsListRarelyUsed.Add(tmpArray[0] + "/" + tmpArray[1]);
								}
							}
						}
					}
				}
			}
		}
	}
	
	void RemoveRarelyUsedParts()
	{
		foreach(string str in mPartsListRarelyUsed)
		{
			if(!mPartsListAlwaysUsed.Contains(str))
				RsResourceManager.Unload(str);
		}
	}
	
	/// <summary>
	/// Per-round scores are always zeroed, and the history lists only when isClearScoreHistory is
	/// true. pOpponents must hold at least _NumberOfOpponents entries.
	/// </summary>
	private void ClearPlayerScores(bool isClearScoreHistory)
	{
		pAvatar._ScoreTops = 0;
		pAvatar._ScoreLegs = 0;
		pAvatar._ScoreFeet = 0;
		pAvatar._ScoreHat = 0;
		pAvatar._GesturePoints = 0;
		pAvatar._OptimalScore = 0;
		pAvatar._NonOptimalScore = 0;
		if(isClearScoreHistory)
		{
			pAvatar._AssignmentScores.Clear();
			pAvatar._WinLoss.Clear();
		}
		
		
		for(int i = 0; i < _NumberOfOpponents;i++)
		{
			pOpponents[i]._ScoreTops = 0;
			pOpponents[i]._ScoreLegs = 0;
			pOpponents[i]._ScoreFeet = 0;
			pOpponents[i]._ScoreHat = 0;
			pOpponents[i]._GesturePoints = 0;
			pOpponents[i]._OptimalScore = 0;
			pOpponents[i]._NonOptimalScore = 0;
			if(isClearScoreHistory)
			{
				pOpponents[i]._AssignmentScores.Clear();
				pOpponents[i]._WinLoss.Clear();
			}
		}
	}
#region AvatarClothObject
/// <summary>
/// Stores one item index per slot and resolves each index lazily. Every property read looks the
/// item up in the current collection's store. TotalScore is not assigned inside this class.
/// </summary>
private class FashionShowAvatarCloths
{
	ItemsInStoreDataItemsAtStoreItem ItemTops;
	ItemsInStoreDataItemsAtStoreItem ItemLegs;
	ItemsInStoreDataItemsAtStoreItem ItemFeet;
	ItemsInStoreDataItemsAtStoreItem ItemHat;
	
	int TopsIndex;
	int LegsIndex;
	int FeetIndex;
	int HatIndex;
	
	public float TotalScore;
	
	public FashionShowAvatarCloths(int topindex, int legsindex, int feetindex, int hatindex)
	{
		TopsIndex = topindex;
		LegsIndex = legsindex;
		FeetIndex = feetindex;
		HatIndex = hatindex;
	}
	

	public ItemsInStoreDataItemsAtStoreItem Tops
	{
		get
		{
			return GetItem("Tops", TopsIndex);
		}
	}
	
	public ItemsInStoreDataItemsAtStoreItem Legs
	{
		get
		{
			return GetItem("Legs", LegsIndex);
		}
	}
	
	public ItemsInStoreDataItemsAtStoreItem Feet
	{
		get
		{
			return GetItem("Feet", FeetIndex);
		}
	}
	
	public ItemsInStoreDataItemsAtStoreItem Hat
	{
		get
		{
			return GetItem("Hat", HatIndex);
		}
	}
	
	private ItemsInStoreDataItemsAtStoreItem GetItem(string TYPE, int index)
	{
		StoreData storeData = ItemsInStoreData.FindStore(FashionShowData.pInstance.GetStoreID(FashionShowData.pInstance.pCurrentCollectionName));
		if(storeData == null)
			return null;
		
		List<ItemsInStoreDataItemsAtStoreItem> ItemList = null;	
		StoreCategoryData  category = null;
		switch(TYPE)
		{
		case "Tops":
			{
				category = storeData.FindCategoryData("AvatarTop");
				
				if( category != null )
				{
					// Find the item in store
					if( category.mItems != null )
					{
						ItemList = category.mItems;
					}
				}
				break;
			}
		case "Legs":
			{
				category = storeData.FindCategoryData("AvatarLeg");
				if( category != null )
				{
					// Find the item in store
					if( category.mItems != null )
					{
						ItemList = category.mItems;
					}
				}
				break;
			}
		case "Feet":
			{
				category = storeData.FindCategoryData("AvatarFeet");
				if( category != null )
				{
					// Find the item in store
					if( category.mItems != null )
					{
						ItemList = category.mItems;
					}
				}
				break;
			}
		case "Hat":
			{
				category = storeData.FindCategoryData("AvatarHat");
				if( category != null )
				{
					// Find the item in store
					if( category.mItems != null )
					{
						ItemList = category.mItems;
					}
				}
				break;
			}
		}
		if(ItemList == null)	return null;
		
		// Equivalent to ItemList[index] for an index in range. Any other index, including a
		// negative one, returns null.
		for(int i = 0; i < ItemList.Count;i++)
		{
			if(index == i)
				return ItemList[i];
		}
		return null;
	}
}

#endregion
}
