/*
 * Runs one tutorial at a time through a static instance: PlayTutorial(type, ...) builds
 * mTutorialArray from the general screens plus the screens for the type, then shows each screen as
 * either a movie or an image, with a title and a description. The voice over starts once the
 * screen's movie is playing, or at once when the screen has no movie. When a voice clip ends,
 * OnSnEvent moves to the next screen unless help mode is on. Pressing A advances the tutorial or
 * finishes it through TutorialDone. Update pauses everything while the home menu or a system
 * message is up, then replays the current screen.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// UiTutorialDB class.
/// Shows a sequence of tutorial screens (movie or image, title, description and voice over).
/// </summary>
public class UiTutorialDB : UiInterface
{
	private	UiItem			mTutMovie;
	private	UiItem			mTutImage;
	private	UiText			mDescription;
	private	UiText			mTitle;
	private	GameObject		mInstance;
	/// <summary>
	/// Index into mTutorialArray; PlayTutorial(int) only stores an index below the array length.
	/// </summary>
	private	int				mCurrentScreen;
	/// <summary>
	/// Null until PlayTutorial(type, ...) runs, so the methods that index it without a null check
	/// need a tutorial started first.
	/// </summary>
	private	TutorialInfo[]	mTutorialArray;
	
	public	TutorialInfo[]	_GeneralTutScreens;
	public	TutorialInfo[]	_CollectTutScreens;
	public	TutorialInfo[]	_BattleTutScreens;
	public	TutorialInfo[]	_VisitTutScreens;
	
	/// <summary>
	/// Set by Update while play is blocked, so that the current screen is replayed once play can
	/// resume.
	/// </summary>
	private	bool			mInterrupted;
	/// <summary>
	/// True from PlayTutorialAsHelp until TutorialDone; it stops all advancing and chooses which
	/// done message is sent.
	/// </summary>
	public	bool			mbPlayAsHelp;
	
	/// <summary>
	/// The instance whose Awake ran last; the static methods act only on it.
	/// </summary>
	private static UiTutorialDB mScriptInstance;
	
	/// <summary>
	/// Stops the running tutorial.
	/// </summary>
	public static void StopTutorial()
	{
		if (mScriptInstance != null)
			mScriptInstance.DisableTutorial();
	}
	
	private void DisableTutorial()
	{
		if (mScriptInstance != null && mScriptInstance.gameObject.active)
		{
			mScriptInstance.enabled = false;
			mScriptInstance.StopCurrentScreen();
		}
	}
	
	/// <summary>
	/// Resumes the tutorial at the current screen.
	/// </summary>
	public static void ResumeTutorial()
	{
		if (mScriptInstance != null && mScriptInstance.gameObject.active)
		{
			// Enabling a disabled component runs OnEnable, which already starts the audio, so the
			// audio is started here only when the component was enabled already.
			bool bWasEnabled = mScriptInstance.enabled;
			mScriptInstance.enabled = true;
			mScriptInstance.PlayTutorial(mScriptInstance.mCurrentScreen);
			if (bWasEnabled)
				mScriptInstance.PlayTutAudio();
		}
	}
	
	public override void Awake()
	{
		mScriptInstance = this;
		base.Awake();
	}
	
	public override void Initialize()
	{
		base.Initialize();
		Debug.Log("Initialized UITutorialDB");
		// PlayTutorial and ClearImage rely on these items, so Initialize must run first.
		mTutMovie = FindItem("MovieArea");
		mTutImage = FindItem("MissionIcon");
		mDescription = (UiText)FindItem("TxtDescription");
		mTitle = (UiText)FindItem("TxtTitle");
	}
	
	public void OnEnable()
	{
		Debug.Log("ENABLE CALLED");
		PlayTutAudio();
	}
	
	private void PlayTutAudio()
	{
		StartCoroutine(PlayTutorialAudio());
	}
	
	// Waits for the movie of the current screen to start, then plays its voice over.
	private IEnumerator PlayTutorialAudio()
	{
		// Polls once per yield until the movie plays; a screen without a movie breaks out at once
		// so its voice starts immediately.
		while (!WiiMoviePlayer.IsPlaying())
		{
			if (mTutorialArray != null && mTutorialArray.Length > 0 && string.IsNullOrEmpty(mTutorialArray[mCurrentScreen]._MovieName))
				break;
			yield return new WaitForSeconds(0f);
		}
		
		if (mTutorialArray != null && mTutorialArray.Length > 0 && mTutorialArray[mCurrentScreen] != null && mTutorialArray[mCurrentScreen]._VOClip != null)
		{
			Debug.Log("SNCHANNEL PLAY IS CALLED");
			SnChannel.Play(mTutorialArray[mCurrentScreen]._VOClip, "VO_Pool", true, gameObject);
		}
		StopCoroutine("PlayTutorialAudio");
	}
	
	private void PlayTutorial(int screenIdx)
	{
		// An index past the end leaves the current screen unchanged but still activates the
		// object.
		if (screenIdx < mTutorialArray.Length)
			mCurrentScreen = screenIdx;
		// Activating the object runs OnEnable, which starts the voice over.
		if (!gameObject.active)
			gameObject.active = true;
		
		if (screenIdx < mTutorialArray.Length)
		{
			TutorialInfo info = mTutorialArray[screenIdx];
			mCurrentScreen = screenIdx;
			if (string.IsNullOrEmpty(info._MovieName))
			{
				mTutMovie.SetVisibility(false);
				mTutImage.SetTexture(info._Image);
				mTutImage.SetVisibility(true);
				Debug.Log("IS INVOKED");
			}
			else
			{
				mTutImage.SetVisibility(false);
				string moviePath = "movies/Tutorials/" + info._MovieName;
				WiiMoviePlayer.Prepare(moviePath, true, 0);
				if (Screen.width == 608)
					WiiMoviePlayer.Play(175, 120, 288, 224);
				else
					WiiMoviePlayer.Play(196, 135, 250, 201);
			}
			mDescription.SetText(info._Text);
			mTitle.SetText(info._Title);
		}
	}
	
	private void OnSnEvent(SnEvent snEvent)
	{
		if (snEvent.mType != SnEventType.END) return;
		Debug.Log("Sound stopped: " + snEvent.mClip.name + " SnEvent " + snEvent.mType.ToString() + " " + mCurrentScreen + " - " + mTutorialArray.Length);
		// Advances only when the current screen's own clip ends, on a screen that is not the last,
		// outside help mode; any other END replays the audio. With 3 screens, an END on screen 1
		// shows screen 2, while an END on screen 2 replays its voice.
		if (snEvent.mClip.name.Equals(mTutorialArray[mCurrentScreen]._VOClip.name) && mCurrentScreen < mTutorialArray.Length - 1 && !mbPlayAsHelp)
		{
			StopCurrentScreen();
			PlayNextScreen();
		}
		else
		{
			PlayTutAudio();
		}
	}
	
	private void StopCurrentScreen()
	{
		Debug.Log("STOP CURRENT SCREEN IS CALLED");
		// Stops every clip in the voice pool, not only the current screen's clip.
		SnChannel.StopPool("VO_Pool");
		if (WiiMoviePlayer.IsPlaying())
			WiiMoviePlayer.Stop();
	}
	
	private void PlayNextScreen()
	{
		// Does nothing on the last screen; ending there is left to the A button.
		if (mCurrentScreen < mTutorialArray.Length - 1)
		{
			PlayTutorial(mCurrentScreen + 1);
			PlayTutAudio();
		}
	}
	
	/// <summary>
	/// Plays the tutorial of the given type, preceded by the general screens.
	/// </summary>
	public void PlayTutorial(TutorialType type, GameObject receiver)
	{
		PlayTutorial(type, receiver, true);
	}
	
	/// <summary>
	/// Plays the tutorial of the given type.
	/// </summary>
	public void PlayTutorial(TutorialType type, GameObject receiver, bool bPlayGeneral)
	{
		// Pause stays off until TutorialDone turns it back on.
		UiPauseMenu.pDisablePause = true;
		mInstance = receiver;
		if (WiiFrameUpdate.pGetInstance != null)
			UiInterface.SetExclusive(this, WiiFrameUpdate.pGetInstance.pInterfaceMask);
		
		// General screens come first, then the type's screens; GeneralNavigation matches no case.
		// For example, 2 general screens plus 3 battle screens give indexes 0 to 4.
		ArrayList screens = new ArrayList();
		if (bPlayGeneral)
			screens.AddRange(_GeneralTutScreens);
		
		switch (type)
		{
		case TutorialType.BattleMissions:
			screens.AddRange(_BattleTutScreens);
			break;
		case TutorialType.CollectMissions:
			screens.AddRange(_CollectTutScreens);
			break;
		case TutorialType.VisitMissions:
			screens.AddRange(_VisitTutScreens);
			break;
		}
		mTutorialArray = (TutorialInfo[])screens.ToArray(typeof(TutorialInfo));
		// The audio starts here only if this call activates the object, through OnEnable.
		PlayTutorial(0);
	}
	
	/// <summary>
	/// Plays a single screen of the tutorial as help.
	/// </summary>
	public void PlayTutorialAsHelp(int screenIdx, GameObject receiver)
	{
		UiPauseMenu.pDisablePause = true;
		mInstance = receiver;
		// The array from the last PlayTutorial(type, ...) call is reused, so screenIdx indexes
		// that array.
		mbPlayAsHelp = true;
		PlayTutorial(screenIdx);
		PlayTutAudio();
	}
	
	/// <summary>
	/// Stops media before hiding the object, then releases exclusive input, notifies the receiver,
	/// and only then resets help mode and the receiver.
	/// </summary>
	private void TutorialDone()
	{
		StopCurrentScreen();
		gameObject.active = false;
		if (WiiFrameUpdate.pGetInstance != null)
			UiInterface.SetExclusive(null, WiiFrameUpdate.pGetInstance.pInterfaceMask);
		
		if (mInstance != null)
		{
			if (!mbPlayAsHelp)
				mInstance.SendMessage("OnWiiTutorialDone", true, SendMessageOptions.DontRequireReceiver);
			else
				mInstance.SendMessage("OnTutorialHelpDone", true, SendMessageOptions.DontRequireReceiver);
		}
		mbPlayAsHelp = false;
		mInstance = null;
		UiPauseMenu.pDisablePause = false;
	}
	
	private void Update()
	{
		// While the home menu or a system message is showing, media is stopped and the interface
		// hidden every frame.
		if (WiiFrameUpdate.pOnHomeMenu || WiiFrameUpdate.pWiiMessage != WiiMessage.NO_ERROR)
		{
			StopCurrentScreen();
			mInterrupted = true;
			_Visible = false;
			return;
		}
		
		if (mInterrupted)
		{
			_Visible = true;
			mInterrupted = false;
			PlayTutorial(mCurrentScreen);
			PlayTutAudio();
		}
		
		WiiRemote remote = WiiInput.GetControllerState(0u);
		// Skips a click that another interface already handled this frame.
		if (gameObject.active && UiInterface.mClickProcessedFrame != Time.frameCount)
		{
			if (Input.GetKeyUp(KeyCode.A) || remote.GetButtonUp(WiiButton.A))
			{
				UiInterface.MarkInputProcessed();
				// Clears the input so no other script sees this A release.
				Input.ResetInputAxes();
				StopCurrentScreen();
				// A on the last screen or in help mode ends the tutorial. Otherwise it advances.
				if (mCurrentScreen < mTutorialArray.Length - 1 && !mbPlayAsHelp)
					PlayNextScreen();
				else
					TutorialDone();
			}
		}
	}
	
	/// <summary>
	/// Clears the image of the tutorial.
	/// </summary>
	public void ClearImage()
	{
		// Applies only to the image item; the movie is not affected.
		mTutImage.SetTexture(null);
	}
}
