using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pause overlay that lives across scenes: freezes time, audio and avatar input, and offers resume
/// or quit-with-save through the shared generic dialog.
/// </summary>
public class UiPauseMenu : UiInterface {
	    private static bool mDisablePause = false;
	    private float mSavedTimeScale = 0.0f;
	    private float mGameVolume = 0.0f;
        private bool mLastAvatarInput = false;
	    private static UiGenericDB mGenericDB = null;
		
    	private static bool mLastmode = true;

	    public static bool pDisablePause {
	        get {
	            return mDisablePause;
	        }
	        set {
	            mDisablePause = value;
	        }
	    }
	
		public static UiGenericDB pGenericDB{
			get{
				return mGenericDB;
			}
		}

        public override void Awake()
        {
            DontDestroyOnLoad(this.gameObject);

            // the GenericDB object in Loadtransition is a DontDestroyOnLoad object and
            //  is left over from the start of the app.
            // Keep a reference to it as the one to use, then destroy it in case
            //  this object starts before it does.
            GameObject go = GameObject.Find("PfUiGenericDB");
            // Throws if no "PfUiGenericDB" object exists in the scene when this wakes, since go is
            // used without a null check.
            mGenericDB = (UiGenericDB)go.GetComponent(typeof(UiGenericDB));
            // Destroying the loadtransition copy breaks the Initialize() function.
            //  Instead disable it until this one is started.
            DontDestroyOnLoad(go);
            // Kept alive but disabled; ShowDialogBox is what enables it again.
            mGenericDB.enabled = false;

            SetVisibility(false);
            SetDisabled(true);

            base.Awake();
        }  
		// Use this for initialization
		public override void Start () {
			base.Start();
			// Clears any pause flag left over so a new scene never starts paused.
			WiiFrameUpdate.pWiiSystemFlags &= ~WiiSystemFlags.PAUSED;
		}
		
		public override void ProcessClicked(UiItem inItem){
			base.ProcessClicked(inItem);
			
			if(inItem.GetName().Equals("TxtResume")){
				SetUnPauseVar();
			}
			else if(inItem.GetName().Equals("TxtOptions")){
				
			}
			else if(inItem.GetName().Equals("TxtQuitGame")){
				ShowDialogBox(true);
			}
			
		}
		public override void Update () {
			// Checked before the pause button so pressing PLUS during loading or on these scenes
			// can never open the menu.
			if(WiiLoadingScreen.pActive || IsPauseDisabledForLevel())
			{
                // Don't allow pausing while the loading screen is displayed
                WiiFrameUpdate.pWiiSystemFlags &= ~WiiSystemFlags.PAUSED;
                return;
			}
			
			// detect trigger for pause
			if(WiiMote.GetWiiRemoteValues( 0 ).GetButtonUp( WiiButton.PLUS ) ||
			   (Application.isEditor && Input.GetKeyUp("p")))
			{
				// pause and bring up menu
				if(!WiiFrameUpdate.pIsGamePaused){
					SetPauseVar();
				}
				else
				{
					SetUnPauseVar();
				}
			}
			
			base.Update();
		}

		/// <summary>
		/// Scene names must match the build's level names exactly; a renamed scene silently allows
		/// pausing there.
		/// </summary>
		bool IsPauseDisabledForLevel()
		{
			return (mDisablePause ||
			        (Application.loadedLevelName == "LoadTransition") ||
			        (Application.loadedLevelName == "Startup") ||
			        (Application.loadedLevelName == "GameMenu") ||
			        (Application.loadedLevelName == "AdvWii_Intro") ||
			        (Application.loadedLevelName == "AdvWii_Outro"));
		}
		
		/// <summary>
		/// Order matters: the current time scale and avatar input state are stored before being
		/// overwritten, and SetUnPauseVar restores from these fields.
		/// </summary>
		void SetPauseVar(){
            WiiFrameUpdate.pWiiSystemFlags |= WiiSystemFlags.PAUSED;
            mSavedTimeScale = Time.timeScale;
			Time.timeScale = 0;
			// mute audio (this method freezes all audio (music, sfx, vo))
			AudioListener.pause = true;
            SnChannel.PauseAll();
            mLastAvatarInput = AvAvatar.pInputEnabled;
            
            AvAvatar.pInputEnabled = false;
            
            UiTutorialDB.StopTutorial();
            
			SetPriority( 1 );
			SetExclusive( this, WiiFrameUpdate.pGetInstance.pInterfaceMask );
			// Saved in a static so the clickable state returns to what it was before pausing, not
			// always to true.
			mLastmode = ObClickable.pGlobalActive;
			ObClickable.pGlobalActive = false;
			SetVisibility(true);
			SetDisabled(false);	
		}
		
		void SetUnPauseVar(){
            WiiFrameUpdate.pWiiSystemFlags &= ~WiiSystemFlags.PAUSED;
			
			Time.timeScale = mSavedTimeScale;

			// unmute audio (this method freezes all audio (music, sfx, vo))
			AudioListener.pause = false;
            SnChannel.ResumeAll();
            
            AvAvatar.pInputEnabled = mLastAvatarInput;
       	
            UiTutorialDB.ResumeTutorial();
            
			SetPriority( 5 );
			SetExclusive( null, WiiFrameUpdate.pGetInstance.pInterfaceMask );
			ObClickable.pGlobalActive = mLastmode;
			SetVisibility(false);
			SetDisabled(true);
			// Claims this frame's input so the button that closed the menu is not also handled by
			// the game.
			MarkInputProcessed();    // this frame has been claimed
            Input.ResetInputAxes();
		}
		
		IEnumerator WaitForSave() {
			while( !WiiFrameUpdate.pLastSaveComplete ) {
				yield return 0;
			}
			// Waits until the last save reports complete before resetting, so the scene change
			// does not cut off the save.
			StopCoroutine("WaitForSave");
			
			// Change scenes & clear out the store menu as the game is exiting
			// Reset the rewards to default to avoid menu manipulation to add
			//  credits to your score for tagging from the menu.
			RewardSystem.ResetRewardSystem();
			WiiFrameUpdate.pGameMode = GameMode.NONE;
			WiiFrameUpdate.pSlotIndex = -1;    // clear out the save data

            string[] backs = {
                "images/PunkBounce003.tpl",
                "images/PunkBounce004.tpl",
                "images/PunkBounce005.tpl",
                "images/PunkBounce009.tpl",
                "images/PunkBounce010.tpl",
            };
            // Picks two adjacent backgrounds, wrapping around: with 5 entries, rand 4 gives rand2
            // 0.
            int rand = UnityEngine.Random.Range(0, backs.Length);		
            int rand2 = rand + 1;
            if(rand2 >= backs.Length)
                rand2 = 0;

            string[] usetwo = {
                backs[rand],
                backs[rand2]
            };

		    // The position centres a 128 pixel square on screen (half size 64 on each side).
		    RsResourceManager.AppReset("GameMenu", 333, new Vector2(Screen.width/2 - 64, Screen.height/2 - 64), usetwo);
		}
		
		public void OnYesButton(){
            // Save is started first; the editor path then resets at once, the device path waits in
            // WaitForSave.
            WiiFrameUpdate.ForcedSaveRecord3();
            AvAvatar.pStartLocation = null;
            if (Application.isEditor)
            {
                RewardSystem.ResetRewardSystem();
                SetUnPauseVar();
                WiiFrameUpdate.pGameMode = GameMode.NONE;
                WiiFrameUpdate.pSlotIndex = -1;    // clear out the save data
                ShowDialogBox(false);
                SetExclusive(null, WiiFrameUpdate.pGetInstance.pInterfaceMask);
                RsResourceManager.LoadLevel("GameMenu");
            }
            else
            {
                StartCoroutine(WaitForSave());
            }
		}
		public void OnNoButton(){
			ShowDialogBox(false);
		}

        private void ShowDialogBox(bool inFlag)
        {
			// This menu stops updating while the dialog is open so PLUS cannot unpause underneath
			// it.
			enabled = ! inFlag;
			if(inFlag) {
				mGenericDB._MessageObject = gameObject;
				SetExclusive( mGenericDB, WiiFrameUpdate.pGetInstance.pInterfaceMask );
				mGenericDB.SetPriority( 1 );
			} else {
		      mGenericDB._MessageObject = null;
				SetExclusive( this, WiiFrameUpdate.pGetInstance.pInterfaceMask );
				mGenericDB.SetPriority( 5 );
			}
            mGenericDB.SetText( "Do you want to quit?", false );
            mGenericDB.SetButtonVisibility(inFlag, inFlag, false, false);
            mGenericDB.enabled = inFlag;
        }
        /// <summary>
        /// Shared yes/no dialog for other screens; replies go to inObj as OnYesButton/OnNoButton
        /// messages.
        /// </summary>
        static public void ShowDialogBox(bool inFlag, UiInterface inScript, GameObject inObj, string inDisplayText)
        {
            inScript.SetDisabled(inFlag);
            mGenericDB._MessageObject = inObj;
            mGenericDB.SetText(inDisplayText, false);
            mGenericDB.SetButtonVisibility(inFlag, inFlag, false, false);
            mGenericDB.enabled = inFlag;
            MarkInputProcessed();    // this frame has been claimed
        }
		/// <summary>
		/// Same as ShowDialogBox but shows only the OK button.
		/// </summary>
		static public void ShowOKDialog(bool inFlag, UiInterface inScript, GameObject inObj, string inDisplayText) {
            inScript.SetDisabled(inFlag);
            mGenericDB._MessageObject = inObj;
            mGenericDB.SetText(inDisplayText, false);
            mGenericDB.SetButtonVisibility(false, false, inFlag, false);
            mGenericDB.enabled = inFlag;
            MarkInputProcessed();    // this frame has been claimed
		}
}
