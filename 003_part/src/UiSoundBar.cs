/*
 * Volume screen drawn with immediate-mode GUI. A slider writes the global channel volume, and a
 * back button returns either to the game menu or to whichever interface was stored in mPrevScript.
 */
using UnityEngine;

public class UiSoundBar : UiInterface {
	private Rect mSliderRect;
	private Rect mButtonRect;
	
	public GUISkin _SoundSkin;
	public Texture2D _BGMask;
	
	static public UiInterface mPrevScript;
	
	public override void Awake(){		
		base.Awake();
	}
	
	public override void Initialize(){
		base.Initialize();
		RsResourceManager.DestroyLoadScreen();
	}
	
	public override void OnGUI() {
		base.OnGUI();
		
		// The "Volume" label sits 100 units right of the slider and 60 above it.
		Rect labelrect = new Rect(mSliderRect.x + 100, mSliderRect.y - 60, mSliderRect.width, mSliderRect.height);
		GUI.Label(labelrect, "Volume", _SoundSkin.GetStyle("Label"));
		
		
		GUIStyle sliderstyle = _SoundSkin.GetStyle("HorizontalSliderThumb");
		// GetStyle gives back the skin's own style objects, so these sizes change the skin itself.
		sliderstyle.fixedWidth = 30;
		sliderstyle.fixedHeight = 30;
						
		GUIStyle barstyle = _SoundSkin.GetStyle("HorizontalSlider");
		barstyle.fixedHeight = 30;
		
		// The slider value is written to the global volume on every GUI pass, kept between 0 and
		// 1.
		SnChannel.pGlobalVolume = GUI.HorizontalSlider(mSliderRect, SnChannel.pGlobalVolume, 0, 1, barstyle, sliderstyle);
		
		if(GUI.Button(mButtonRect, "", _SoundSkin.GetStyle("Button"))){
			UiGameMenu gm = UiGameMenu.pGameMenu;
			// The game menu takes priority. The stored previous interface is used only when there
			// is no game menu.
			if(gm != null)
			{
			   	gm.GoToMenuState(MenuState.MAINMENU);
			}
			else if(mPrevScript != null)
			{
				mPrevScript.enabled = true;
				// Only the pause menu gets exclusive input back, using the background mask.
				if(mPrevScript.name == "PfUiPauseMenu")
					SetExclusive(mPrevScript,_BGMask);
				
				mPrevScript = null;
			}
				
			MarkInputProcessed();
			this.enabled = false;
		}
	}
	
	/// <summary>
	/// Left empty so the base Update logic does not run for this screen.
	/// </summary>
	public override void Update() {
				
	}
}
