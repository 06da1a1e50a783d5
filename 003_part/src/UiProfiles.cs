/*
 * Save-slot screen for three slots, each shown with an icon child. In the player icon fields, -1
 * marks a slot with no save. Hover and click names select a slot through GetSlotIndex. A click on
 * an empty slot opens the UiTexturePopup icon picker, and its OK returns through ProfileSetupDone.
 * Pressing minus over a used slot opens a delete dialog. Its yes answer forces a save, and Update
 * waits for that save before clearing the slot's icon.
 */
using System;
using UnityEngine;


public class UiProfiles : UiInterface {
    private const int MAX_PLAYER = 3;
    private const int kDefaultIconId = -1;

    private static PersistInt mSlotIdx = new PersistInt("Fu_mSlotIdx", -1);
    /// <summary>
    /// Other methods here read and write the slot through this property. GetSlotIndex overwrites it
    /// from the hovered or clicked item name.
    /// </summary>
    public static int pSlotIdx {
        get {
            return mSlotIdx;
        }
        set {
            mSlotIdx.pValue = value;
        }
    }
    public override void ProcessHoverExit(UiItem inItem) {
        base.ProcessHoverExit(inItem);

        // Clearing the name means a minus press with nothing hovered matches no slot, so no delete
        // dialog opens.
        mItemName = "";
    }

    public override void ProcessHoverEnter(UiItem inItem) {
        base.ProcessHoverEnter(inItem);

        mItemName = inItem.GetName();
    }
	
	UiTexturePopup mPopup;
	string mItemName = "";
	
	
	public override void Awake() {
		base.Awake();
		
		// This must come before DisplayUserSaveIcon, which takes its textures from the popup.
		mPopup = (UiTexturePopup)gameObject.GetComponent(typeof(UiTexturePopup));
		mCheckSaveData = false;
		
		mReturnMsg = FindItem("TxtReturnMessage");
		mReturnMsg.SetVisibility(false);
		
		DisplayUserSaveIcon();
		
		if(WiiFrameUpdate.pSkipToGameMenu)
		{
			ShowReturnMessage();
		}
	}

	public AudioClip _PopupIntroVo;
	
	public override void Update() {
		base.Update();
		
		// While disabled, for example while the icon popup is open, neither B nor minus is
		// handled.
		if(_Disabled) {
			return;
		}
		
		WiiRemote wii = WiiInput.GetControllerState(0);
		
		if(mReturnMsg.IsVisible())
		{
			// B leaves this screen only after the return message has been shown.
			if(wii.GetButtonUp(WiiButton.B) || (Application.isEditor && Input.GetKeyUp ("b"))){
				UiGameMenu.pGameMenu.GoToMenuState(MenuState.MAINMENU);		
			}
		}
		
		if(wii.GetButtonUp(WiiButton.MINUS) || (Application.isEditor && Input.GetKeyUp ("-"))){
			// Deleting is offered only for a slot that already has an icon, meaning it holds a
			// save. The chosen slot stays chosen unless a delete is made.
			mChosenSlotIdx = pSlotIdx;
			// GetSlotIndex works from mItemName, the item under the pointer, so the delete targets
			// the hovered slot.
			if(GetSlotIndex() && CheckPlayerIcon())
			{
				SetInteractive(false);
				UiPauseMenu.ShowDialogBox(true, this, this.gameObject, "Delete this save?");
			}
			else
			{
				pSlotIdx = mChosenSlotIdx;
			}
		}
		
		// This is set by OnYesButton. It is cleared only once the forced save has finished, and
		// then the slot's icon is reset to the default and the icon file is saved.
		if(mCheckSaveData && WiiFrameUpdate.pLastSaveComplete)
		{
			SetProfileImageIdx(-1);
			WiiFrameUpdate.SaveUserIconFile();
			mCheckSaveData = false;
		}
	}
    private UiItem mReturnMsg;
    private bool mCheckSaveData;
    private int mChosenSlotIdx = -1;
	public override void ProcessClicked(UiItem inItem) {
		mItemName = inItem.GetName();
		
        // A used slot sends the player straight to the main menu. An empty slot opens the icon
        // picker. In that case this interface stays disabled until ProfileSetupDone.
        if (GetSlotIndex())
        {
			if(CheckPlayerIcon()){
				ShowReturnMessage();
				UiGameMenu.pGameMenu.GoToMenuState(MenuState.MAINMENU);
			}else{
				SetDisabled(true);	
				mPopup.SetVisibility(true);
				if(_PopupIntroVo != null) {
					SnChannel.Play(_PopupIntroVo, "VO_Pool", 0, true);
				}
			}
		}
		
	}
	
	public bool CheckPlayerIcon()
	{
		bool retVal = false;
		// Slots 1 to 3 map to the three player icon fields. Any other value, such as 0 after a
		// failed parse, returns false.
		switch(pSlotIdx){
			case 1:
				retVal = WsWebService.mWiiUserIcon.pPlayer1Icon != -1;
				break;
			case 2:
				retVal = WsWebService.mWiiUserIcon.pPlayer2Icon != -1;
				break;
			case 3:
				retVal = WsWebService.mWiiUserIcon.pPlayer3Icon != -1;
				break;
		}
		return retVal;
	}
	
	public void ShowReturnMessage()
	{
		mReturnMsg.SetVisibility(true);
	}
	
    private bool GetSlotIndex()
    {
        const string kMatchString = "TxtSaveSlot";
        bool retVal = false;
        // The match ignores case. For example, "TxtSaveSlot2" loses its 11-character prefix,
        // leaves "2", and sets pSlotIdx to 2.
        if (mItemName.StartsWith (kMatchString,System.StringComparison.OrdinalIgnoreCase) == true)
        {
            string  lIdx = mItemName.Substring (kMatchString.Length);
            int     lValue = 0;
            retVal = Int32.TryParse(lIdx, out lValue);
            // This runs even when the parse fails, and then lValue and pSlotIdx are 0.
            pSlotIdx = lValue;
            if (retVal == false)
            {
                Debug.LogError ("Conversion to INT failed!!");
            }
        }
        return retVal;
    }

    private void DisplayUserSaveIcon() {
        for (int index = 0; index < MAX_PLAYER; index++) {
            string kMatchString = "TxtSaveSlot";
            string name = kMatchString + (index+1);
            UiItem item = FindItem (name);
            if (item == null) {
               Debug.LogWarning ("---- Item not found " + name);
            }
            
            UiItem  lChildItem = null;

            // Each icon child is placed 180 units left of its slot item.
            Vector2 lPos = item.GetPosition ();
            int lTextureIdx = kDefaultIconId;
            switch (index) {
            case 0:
                lTextureIdx = WsWebService.mWiiUserIcon.pPlayer1Icon;
                break;
            case 1:
                lTextureIdx = WsWebService.mWiiUserIcon.pPlayer2Icon;
                break;
            case 2:
                lTextureIdx = WsWebService.mWiiUserIcon.pPlayer3Icon;
                break;
            default:
                break;
            }
            // A slot with no saved icon shows the default save icon. Otherwise the stored index
            // selects a popup texture.
            if (lTextureIdx == kDefaultIconId) {
                lChildItem = new UiItem (mPopup.GetDefaultSaveIcon(), lPos.x - 180, -8, 3);    
            } else {
                lChildItem = new UiItem (mPopup.GetProfileTexture(lTextureIdx), lPos.x - 180, -8, 3);    
            }

            // SetProfileImageIdx finds this child again by the name "BtnIcon_" plus the slot
            // number.
            lChildItem.SetName ("BtnIcon_" + (index+1));
            item.AddChildItem (lChildItem);
        }
    }
    /// <summary>
    /// Updates the current slot's icon child and records the index in that slot's player icon
    /// field. Passing -1 shows the default icon and marks the slot as empty for CheckPlayerIcon.
    /// </summary>
    public void SetProfileImageIdx (int inIconIdx) {
            string kMatchString = "TxtSaveSlot";
            string name = kMatchString + pSlotIdx;
            UiItem item = FindItem (name);
            string lChildName = "BtnIcon_"+ pSlotIdx;
            UiItem  lChildItem = item.FindChildItem (lChildName);
            if (lChildItem != null) {
                Texture2D lTexture = null;
                if (inIconIdx != kDefaultIconId) {
                    lTexture = mPopup.GetProfileTexture(inIconIdx);
                } else { 
                    lTexture = mPopup.GetDefaultSaveIcon();
                }
                lChildItem.SetTexture (lTexture);
            } 

            switch (pSlotIdx) {
            case 1:
                WsWebService.mWiiUserIcon.pPlayer1Icon = inIconIdx;
                break;
            case 2:
                WsWebService.mWiiUserIcon.pPlayer2Icon = inIconIdx;
                break;
            case 3:
                WsWebService.mWiiUserIcon.pPlayer3Icon = inIconIdx;
                break;
            default:
                break;
            }
    }
	
	/// <summary>
	/// Reached through the popup's OK button. It re-enables this screen, hides the popup and saves
	/// the chosen icon to the icon file.
	/// </summary>
	public void ProfileSetupDone()
	{
		
		SetDisabled(false);
		mPopup.SetVisibility(false);
		mPopup.SetDisabled(true);
		UiGameMenu.pGameMenu.GoToMenuState(MenuState.MAINMENU);	
		WiiFrameUpdate.SaveUserIconFile();
		ShowReturnMessage();
	}
	
	public void OnYesButton(){
        RewardSystem.ResetRewardSystem();
        // The save routine is pointed at the slot being deleted before the reward state and game
        // save data are reset and saved.
        WiiFrameUpdate.pSlotIndex = pSlotIdx;                  // init save slot
        WsWebService.InitGameSaveData();                       // Get new songs when you change saveslots
        WiiFrameUpdate.ForcedSaveRecord3();
		// This hands off to Update, which clears the icon after the save completes.
		mCheckSaveData = true;
		SetInteractive(true);
		UiPauseMenu.ShowDialogBox(false, this, null, "???");
	}
	public void OnNoButton(){
		// Declining puts back the slot that was chosen before the minus press.
		pSlotIdx = mChosenSlotIdx;
		SetInteractive(true);
		UiPauseMenu.ShowDialogBox(false, this, null, "???");
	}
	
}
