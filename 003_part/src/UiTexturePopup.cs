/*
 * Icon picker shown over the profile screen. Showing it rebuilds one button per texture, disables
 * icons already used by a player, and selects the first free one. Each selection is passed to
 * UiProfiles so the current slot previews the chosen icon.
 */
using UnityEngine;

public class UiTexturePopup : UiMenu {
    public Texture2D[] _Textures;
    public Texture2D _DefaultSaveIcon;

    private UiProfiles mProfileScript;
    private UiPopBackGround mPopupHandler;
    
    // Use this for initialization
    public override void Start () {
        mPopupHandler = (UiPopBackGround)gameObject.GetComponent(typeof(UiPopBackGround));
        mProfileScript = (UiProfiles)gameObject.GetComponent(typeof(UiProfiles));
          
        base.Start();
    }

    public override void SetVisibility(bool flag)
    {
        if (flag)
        {
            // The buttons are rebuilt on each show, so icons taken since the last show are
            // disabled again.
            ClearItems();
            SetupDisplayIcon(); 
        }
        SetDisabled( ! flag);

        mPopupHandler.SetVisibility(flag);
        // The background handler is shown, hidden, enabled and disabled together with this menu,
        // so its OK button is live only while the picker is visible.
        mPopupHandler.SetDisabled( ! flag);

        base.SetVisibility(flag);
    }

    private void SetupDisplayIcon() {
        int lPlayer1Index = WsWebService.mWiiUserIcon.pPlayer1Icon;
        int lPlayer2Index = WsWebService.mWiiUserIcon.pPlayer2Icon;
        int lPlayer3Index = WsWebService.mWiiUserIcon.pPlayer3Icon;
        bool lSelected = false;
        for (int i=0; i < _Textures.Length; i++) {
            UiButton button = AddButton(_Textures[i],5,5, 2);
            button.SetName("BtnTexture_" + i);    
            // Example with four textures and player icons 0, -1 and 2: buttons 0 and 2 are renamed
            // NA_ and disabled, and button 1 is selected and set as the slot's icon.
            if (i == lPlayer1Index || i == lPlayer2Index || i == lPlayer3Index) {
                    button.SetName ("NA_" + i);
                    button.SetDisabled (true);
            } else if (!lSelected) {
                base.ProcessSelected (button, i);
                mProfileScript.SetProfileImageIdx (i);
                lSelected = true;
            }
        }   
    }

    public override void ProcessSelected(UiItem item, int idx) {
        base.ProcessSelected(item, idx);
        mProfileScript.SetProfileImageIdx(idx);  
    }


    public Texture2D GetDefaultSaveIcon() {
        return _DefaultSaveIcon;
    }

    public Texture2D GetProfileTexture (int inIdx) {
        // The index must lie within _Textures. Callers handle -1 themselves by using the default
        // icon.
        return  _Textures[inIdx];
    }

}
