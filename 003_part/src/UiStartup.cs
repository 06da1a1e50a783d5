using UnityEngine;


/// <summary>
/// Startup that shows the games logo
/// </summary>
public class UiStartup : UiInterface 
{
	private float mCurrentTime = 0.0f;
	/// <summary>
	/// The flow is: before movie, then movie playing, then timer active, then level loading.
	/// </summary>
	private bool mbBeforeMoviePlaying = true;
	private bool mbMoviePlaying = false;
	private bool mbTimerActive = false;
	private bool mSplashShown = false;
	private bool mLevelLoading = false;
	
	private UiItem mSplashItem = null;
	
	
	/// <summary>
	/// This is in seconds. The countdown is set when the movie starts, so movie time counts toward
	/// it.
	/// </summary>
	public float _SplashTime;
	
		
	///	<summary>Used for initialization</summary>
	private void Start () 
	{
		// UI
		mSplashItem = FindItem("Splash");

		if (mSplashItem != null)
		{
			mSplashItem.SetVisibility(false);
			mSplashItem.SetDisabled(true);
		}

		// Movie
		mbBeforeMoviePlaying = true;
	}
	
	
	/// <summary>
	/// Shows the splash screen.
	/// </summary>
	private void ShowSplash()
	{
		if (mSplashItem != null && !mSplashShown)
		{
			mSplashShown = true;
			
			mSplashItem.SetVisibility(true);
			mSplashItem.SetDisabled(false);
		}
	}
	
	
	/// <summary>
	/// Base update function
	/// </summary>
	public override void Update()
	{
		// CALL BASE CLASS VERSION TO HANDLE ALL UI UPDATES
		base.Update();
		
		// Check for skip movie
		bool skipMovie = false;

		
		// We cancel anything at fail state
		if (WiiFrameUpdate.pWiiState == WiiState.NANDERROR ||
			WiiFrameUpdate.pWiiState == WiiState.SAVE_NOTICE)
		{
			// Stop movie and show splash
			WiiMoviePlayer.Stop();
			// This runs every frame while the fail state lasts. ShowSplash acts only the first
			// time.
			ShowSplash();
			UiCursorManager.SetCursor("Arrow", true);
		}
		
		// Handle timer to next movie
		if (mbTimerActive)
		{
			// Check the current timer
			mCurrentTime -= Time.deltaTime;
			
			// Timer is up, move on
			if (mCurrentTime < 0.0f && ProductStartup.pIsReady)
		    {
				// The timer can run past zero while waiting on pIsReady. It is cleared before
				// loading, so the load starts once.
				mbTimerActive = false;

				Debug.Log("LoadFirstScene by ***Update*** in UiStartup");
				LoadFirstScene();
			}
		}
		// Skip intro if reset
		else if (WiiFrameUpdate.pSkipToGameMenu)
		{
			// A reset skips the movie. mCurrentTime is still 0 here, so the menu loads as soon as
			// pIsReady is true.
			ShowSplash();
			
			if (!mLevelLoading)
				mbTimerActive = true;
		}
		else
		{
			// See if its time to start the opening movie
			if (WiiFrameUpdate.pStartComplete &&
				mbBeforeMoviePlaying == true &&
				WiiFrameUpdate.pWiiState != WiiState.NANDERROR)
			{
				// Cleared first so the movie is started only once.
				mbBeforeMoviePlaying = false;
				
				PlayIntroMovie();
			}
	
			
			// Get control state
			WiiRemote	controller = WiiInput.GetControllerState(0);

			
			// Check for skipping
			if (mClickProcessedFrame != Time.frameCount)
			{
				// Click
				if (Input.GetKeyDown(KeyCode.A) ||
					controller.GetButtonUp(WiiButton.BUTTON_A) ||
					controller.GetButtonUp(WiiButton.BUTTON_B))
				{
					// Mark this frame so other clicks do not register
					MarkInputProcessed();

					// Blow out input states (we are changing scenes)
					Input.ResetInputAxes();
					
					// Skip the movie
					skipMovie = true;
				}
			}
			
			// Check for intro movies and allow for skip
			if (mbMoviePlaying)
			{
				// Ends on a skip press or when playback finishes by itself.
				if (skipMovie == true || !WiiMoviePlayer.IsPlaying())
				{
					Debug.Log("Intro movie ended");
					
					StopIntroMovie();
					ShowSplash();
				}
			}
		}
	}
	
	
	/// <summary>
	/// Process an item that was clicked.
	/// </summary>
	public override void ProcessClicked(UiItem item)
	{
		// Quick skip to next level
		if (mbMoviePlaying == true || mbTimerActive == false)
			return;
		
		// A click during the splash countdown loads the menu at once, skipping the time that is
		// left.
		if (ProductStartup.pIsReady)
		{
			Debug.Log("LoadFirstScene by ProcessClicked in UiStartup");
		    LoadFirstScene();
		}
		
		base.ProcessClicked(item);
	}
		
	/// <summary>
	/// Play the intro movie (this is the one with no audio so we do not get an
	/// audio blip as we transition)
	/// </summary>
	private void PlayIntroMovie()
	{
		// Restarting the countdown here makes _SplashTime span both the movie and the splash.
		mCurrentTime = _SplashTime;
		
		Debug.Log("Intro movie started");
		mbMoviePlaying = true;
		
		// Setup and start the movie
		string	path = "movies/JSLogo.thp";

		WiiMoviePlayer.Prepare(path, false, 0);
		WiiMoviePlayer.Play(0, 0, 640, 456);
	}
	
	/// <summary>
	/// Stop the intro movie
	/// </summary>
	private void StopIntroMovie()
	{
		mbMoviePlaying = false;
		
		// On a NAND error the timer never starts, so this screen does not load the menu.
		if (WiiFrameUpdate.pWiiState != WiiState.NANDERROR)
			mbTimerActive  = true;

		WiiMoviePlayer.Stop();
	}
	
	
	/// <summary>
	/// Loads the first scene.
	/// </summary>
	private void LoadFirstScene()
	{
		// Both Update and ProcessClicked can reach this, and the flag keeps it to one LoadLevel.
		if (mLevelLoading)
		{
			Debug.LogError("ERROR: LoadFirstScene called twice, DO NOT DO THIS!!!");			
			return;
		}

		mLevelLoading  = true;
		
		// Load the first scene
		Debug.Log("Load the first scene");
		RsResourceManager.LoadLevel("GameMenu");
	}
}
