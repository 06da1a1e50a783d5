/*
 * Runs the catwalk stage of a fashion show. The player avatar and then each opponent, one per
 * `_CatwalkAIDelay`, are walked along one shared spline, and one of three cameras is switched on
 * from where the first and last avatars are. When the player enters a posing area, every avatar
 * pauses and `StartGesture` shows timed arrows. Arrow keys in the editor, or Wii remote tilts
 * otherwise, are checked by `ProcessKeyPress` and scored. When the last placed avatar reaches the
 * spline end, the game moves to judging; the back button returns to the dressing room instead.
 * `Update` expects `Initialize` to have filled the spline array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CatWalkController : UiInterface {
	public GameObject CatwalkSpline;
	/// <summary>
	/// Filled in `Initialize`; `SetActiveCamera` switches these by index 0 to 2.
	/// </summary>
	private Camera[] CatWalkCamera = new Camera[3];	
	public bool _EnableFashionPosing = true;
	
	public AudioClip[] _RunwayMusic;
	public float _GestureTime = 2.0f;
	/// <summary>
	/// Both the number of arrow rounds per posing area and the number of hits needed for a positive
	/// pose.
	/// </summary>
	public int _GestureCountPerMarker = 3;
	public int FsGestureArrowWidth = 80;
	public int FsGestureArrowHeight = 104;
	 
	public int _PointsPerGesture = 20;
	 
	public string[] _PositivePoseAnim;
	public string[] _NegativePoseAnim;
	
	/// <summary>
	/// `Random.Range` with ints excludes the upper bound unless it equals the lower one, so with 5
	/// and 5 every opponent gets exactly 5 gestures.
	/// </summary>
	public int _AIValidGestureMinCount = 5;
	public int _AIValidGestureMaxCount = 5;
	
	 
	public GestureSymbols _LeftSymbol;
	public GestureSymbols _RightSymbol;
	public GestureSymbols _UpSymbol;
	public GestureSymbols _DownSymbol;
	
	/// <summary>
	/// Sideways tilt must exceed this on x. The Up and Down values bound y.
	/// </summary>
	public float _WiiMoteTriggerThreshold = 2.25f;
	public float _WiiMoteTriggerThresholdUp = 1.75f;
	public float _WiiMoteTriggerThresholdDown = 2.75f;

	public AudioClip _SfxNegativeGesture;
	public AudioClip _SfxPositiveGesture;
	public GameObject _TutorialDB;
	 

	GameObject PfAvatar;
	/// <summary>
	/// Slot 0 is the player and slot i is opponent i-1, filled in order by `PlaceAvatarOnSpline`.
	/// `mCurrentAvatars` counts the filled slots.
	/// </summary>
	SplineControl[] mAvatarSplineControl;
	/// <summary>
	/// Time of the last avatar placement, used for the spawn delay and shifted back after the
	/// tutorial.
	/// </summary>
	float mTime;
	int mCurrentAvatars;
	bool isAvatarPosing;

	UiItem mFsBackBtn;

	/// <summary>
	/// Camera pose saved on entering a posing area and restored by `ExitPosingArea`.
	/// </summary>
	Vector3 mCameraReferancePosition;
	Quaternion mCameraReferenceRotation;
	Texture mCurrentGestureSymbol = null;
	/// <summary>
	/// Direction the current arrow asks for. Null means input is ignored.
	/// </summary>
	string mCurrentRequiredKeyPress = null;
	int mCurrentGestureIndex = 0;
	
	/// <summary>
	/// Set when a posing sequence ends. `OnGUI` then waits for the player's walk animation before
	/// leaving the area.
	/// </summary>
	bool isExitingFromPosing = false;
	
	int mArrowHitCount = 0;
	
	GestureSymbols mcurrentGesture = null;
	
	bool mIsTutorialPlaying = false;
	
	/// <summary>
	/// Seconds between the last spawn and the start of the tutorial, so tutorial time does not
	/// count toward the next spawn.
	/// </summary>
	float SpawnTimeDiff = 0.0f;

	public void Initialize()
	{
		CatWalkCamera[0] = GameObject.Find("Catwalk/CatWalkCam").camera;
		CatWalkCamera[1] = GameObject.Find("Catwalk/CatWalkCam02").camera;
		CatWalkCamera[2] = GameObject.Find("Catwalk/CatWalkCam03").camera;
		
		mFsBackBtn = FindItem("FsBackBtn");
		PfAvatar = GameObject.Find("PfAvatar");	
		
		
		// Without a player avatar it returns before scoring, spawning or music are set up.
		if(!PfAvatar)
		{
			
			return;
		}
		
		for(var i=0;i<FashionShowMain.pInstance._NumberOfOpponents;i++)
		{
			// Opponents get their gesture score up front. For example, 20 points times 5 gestures
			// adds 100 to their gesture and non-optimal totals, and with an assignment optimum of
			// 400 adds 100*100/400 = 25 to `_OptimalScore`, truncated by the cast.
			int lAVGestureCount = Random.Range(_AIValidGestureMinCount,_AIValidGestureMaxCount);
			FashionShowMain.pInstance.pOpponents[i]._GesturePoints = _PointsPerGesture * lAVGestureCount;
			FashionShowMain.pInstance.pOpponents[i]._NonOptimalScore += _PointsPerGesture * lAVGestureCount;
			FashionShowMain.pInstance.pOpponents[i]._OptimalScore += (int)(_PointsPerGesture * lAVGestureCount * 100 / FashionShowData.pInstance.GetCurrentAssignmentOptimalScore());
		}
		
		mCurrentAvatars = 0;
		
		// One slot more than the opponent count, for the player in slot 0.
		mAvatarSplineControl = new SplineControl[FashionShowMain.pInstance._NumberOfOpponents + 1];
		// Player avatar
		PlaceAvatarOnSpline(PfAvatar);

		// Starts the delay before the first opponent is placed.
		mTime = Time.time;
		isAvatarPosing = false;
		
		// The tutorial plays only once per show. On that path, music starts in `OnWiiTutorialDone`
		// or `OnWiiTutorialBack`.
		if(FashionShowMain.pInstance.pIsWiiTutorialPlayed == false)
		{
			FashionShowMain.pInstance.pIsWiiTutorialPlayed = true;
			ShowFashionTutorial();
		}
		else
		{
			// The int overload excludes the upper bound, so the index is always within the array.
			int rand = Random.Range(0, _RunwayMusic.Length);
			
			Runwaymusic = SnChannel.Play(_RunwayMusic[rand],"Music_Pool",true);
		}
		
	}
	
	SnIChannel Runwaymusic;
	public override void Update()
	{
		// Walking is held every frame while the tutorial runs, and nothing else is processed.
		if(mIsTutorialPlaying == true)
		{
			for(var i=0;i<mCurrentAvatars;i++)
				mAvatarSplineControl[i].enabled = false;
			
			base.Update();
			return;
		}
			
		// While posing, only input is read: no spawning, camera switching or end checks.
		if(isAvatarPosing)
		{
			// Wii Mote code
			
			WiiRemote wiiMote = WiiInput.GetControllerState(0);
			
			// In the editor, when the remote reports an error, the arrow keys stand in.
			if(Application.isEditor && wiiMote.error != WiiErrorStatus.NoError)
			{
				if(Input.GetKeyDown(KeyCode.LeftArrow))
					ProcessKeyPress("Left");
				if(Input.GetKeyDown(KeyCode.RightArrow))
					ProcessKeyPress("Right");
				if(Input.GetKeyDown(KeyCode.UpArrow))
					ProcessKeyPress("Up");
				if(Input.GetKeyDown(KeyCode.DownArrow))
					ProcessKeyPress("Down");		
			}
			else if(!WiiFrameUpdate.pIsGamePaused)
			{
				// At most one direction fires per frame: Right needs x > 2.25 with y in [-2.75,
				// 1.75], Up needs y > 1.75 with |x| <= 2.25, and so on. A held tilt cannot score
				// twice, because a hit clears the required key until the next arrow appears 0.5 s
				// later.
				if(wiiMote.acceleration.x > _WiiMoteTriggerThreshold && wiiMote.acceleration.y <= _WiiMoteTriggerThresholdUp && wiiMote.acceleration.y >= -_WiiMoteTriggerThresholdDown)
				{
					ProcessKeyPress("Right");
				}
			
				if(wiiMote.acceleration.x < -_WiiMoteTriggerThreshold && wiiMote.acceleration.y <= _WiiMoteTriggerThresholdUp && wiiMote.acceleration.y >= -_WiiMoteTriggerThresholdDown)
				{
					ProcessKeyPress("Left");
				}
			
				float lTempXVelocity = Mathf.Abs(wiiMote.acceleration.x);	
				if(wiiMote.acceleration.y > _WiiMoteTriggerThresholdUp && lTempXVelocity <= _WiiMoteTriggerThreshold)
				{
					ProcessKeyPress("Up");
				}
			
				if(wiiMote.acceleration.y < -_WiiMoteTriggerThresholdDown && lTempXVelocity <= _WiiMoteTriggerThreshold)
				{
					ProcessKeyPress("Down");		
				}
			}
			base.Update();
			return;
		}
		
		// `mCurrentAvatars-1` is the number of opponents already placed and also the next
		// opponent's index. With 3 opponents this places `pOpponents[0]` to `[2]` and stops once
		// the count reaches 4.
		if(((mCurrentAvatars - 1) < FashionShowMain.pInstance._NumberOfOpponents) && (Time.time - mTime) > FashionShowMain.pInstance._CatwalkAIDelay)
		{
			PlaceAvatarOnSpline(FashionShowMain.pInstance.pOpponents[mCurrentAvatars-1]._Avatar);
			mTime = Time.time;
		}
		
		// Enable cameras accordingly.
		if(mAvatarSplineControl[0] != null)
		{	
			// The player, in slot 0, is furthest along; the last slot is the newest avatar.
			int firstAvatarIndex = 0;
			int lastAvatarIndex = mCurrentAvatars - 1;
			float lSplineTotalLength = mAvatarSplineControl[0].mSpline.mLinearLength;
			
			// Camera 2 covers the first and last eighths, camera 1 the player between 1/8 and 1/2,
			// and camera 0 the middle stretch. A position exactly at 1/8 or 1/2 matches no branch,
			// so the previous camera stays on.
			if(mAvatarSplineControl[firstAvatarIndex].CurrentPos < (lSplineTotalLength * 1.0f / 8.0f) || mAvatarSplineControl[lastAvatarIndex].CurrentPos > (lSplineTotalLength * 7.0f / 8.0f))
			{
				SetActiveCamera(2);
			}
			else if(mAvatarSplineControl[firstAvatarIndex].CurrentPos > (lSplineTotalLength * 1.0f / 8.0f) && mAvatarSplineControl[firstAvatarIndex].CurrentPos < (lSplineTotalLength * 0.5f))
			{
				SetActiveCamera(1);
			}
			else if(mAvatarSplineControl[firstAvatarIndex].CurrentPos > (lSplineTotalLength * 0.5f) && mAvatarSplineControl[lastAvatarIndex].CurrentPos < (lSplineTotalLength * 7.0f / 8.0f))
			{
				SetActiveCamera(0);
			}
			
			// Each avatar that has finished is moved to the origin. Opponents also have
			// `ApplyAvatarGeometry` called with the arguments shown.
			for(var j=0;j <= lastAvatarIndex ; j++)
			{
				if(mAvatarSplineControl[j].mEndReached == true)
				{
					
					if(j == 0)
					{
						PfAvatar.transform.position = Vector3.zero;
					}
					else
					{
						FashionShowMain.pInstance.pOpponents[j - 1]._Avatar.transform.position = Vector3.zero;
						
						AvatarData.ApplyAvatarGeometry(FashionShowMain.pInstance.pOpponents[j-1]._Avatar, 
													   "NULL",
													   "Legs/Root_J/Top/Root_Con/Spine01_J/Spine02_J/Spine03_J/Neck_J/Head_Con",
													   "Hat",
													   true,
													   (Shader)null,
													   (Texture)null);
					}
					
				}
			}
			
			// Destroy Splines of all avatars.
			if(mAvatarSplineControl[lastAvatarIndex].mEndReached == true)
			{
				// Runs once the newest avatar ends. Destroyed components then compare equal to
				// null, so this block stops running on later frames.
				for(var l=0;l <= lastAvatarIndex;l++)
				{
					Destroy(mAvatarSplineControl[l]);
				}
				Runwaymusic.Stop();
				// Move to judging state
				FashionShowMain.pInstance.pGameState = GameStates.Judging;
			}
		}
		base.Update();
	}		
	
	/// <summary>
	/// Activates only the camera whose index matches. -1, as passed by `ExitCatwalk`, deactivates
	/// all three.
	/// </summary>
	void SetActiveCamera(int CameraIndex)
	{			
		int counter = 0;
		foreach(Camera cam in CatWalkCamera)
		{	
			if(CameraIndex == counter)
			{
				cam.gameObject.active = true;
			}
			else
			{
				cam.gameObject.active = false;
			}
			counter++;
		}
	}	
	
	 /// <summary>
	 /// Needs `mCurrentAvatars` below the array length. Each call adds a fresh `SplineControl` at
	 /// speed 1, reset to the spline start.
	 /// </summary>
	 void PlaceAvatarOnSpline(GameObject avatar)
	 {
		PlayAnimation(avatar,"WalkFashion",0.0f,WrapMode.Loop);
		// Add spline component
		mAvatarSplineControl[mCurrentAvatars] = (SplineControl)avatar.AddComponent<SplineControl>();
		// Assign spline
		mAvatarSplineControl[mCurrentAvatars].Speed = 1.0f;
		mAvatarSplineControl[mCurrentAvatars].SplineObject = CatwalkSpline.transform;
		mAvatarSplineControl[mCurrentAvatars].ResetSpline();
		 
		mCurrentAvatars++;
	 }
	 
	 /// <summary>
	 /// Broadcasts to the object and all its children; objects without an `Animate` receiver are
	 /// skipped without error.
	 /// </summary>
	 void PlayAnimation(GameObject animobject,string animName,float fadelength,WrapMode mode)
	 {
	 	AvAvatarAnimation anim = new AvAvatarAnimation(animName);
	 	anim.mWrapMode = mode;
	 	anim.mFadeLength = fadelength;
		animobject.BroadcastMessage("Animate",anim,SendMessageOptions.DontRequireReceiver);
	 }
	 
	 
	 /// <summary>
	 /// Halts every spline. The player idles, and each opponent idles and then poses after
	 /// `PlayAIPosing`'s one-second wait.
	 /// </summary>
	 void PauseCatWalk()
	 {
		isAvatarPosing = true;
		for(var i=0;i<mCurrentAvatars;i++)
		{
			mAvatarSplineControl[i].enabled = false;
			if(i == 0)
			{
				PlayAnimation(PfAvatar,"Idle",0.0f,WrapMode.Loop);
			}
			else
			{
				GameObject lGameObject = FashionShowMain.pInstance.pOpponents[i - 1]._Avatar;
				PlayAnimation(lGameObject,"Idle",0.0f,WrapMode.Loop);
				StartCoroutine("PlayAIPosing",lGameObject);
			}
		}
	 }
	 
	 IEnumerator PlayAIPosing(GameObject avatar)
	 {
		yield return new WaitForSeconds(1.0f);
		string posingAnimation = _PositivePoseAnim[Random.Range(0,_PositivePoseAnim.Length)];
		string negativePosingAnimation = _NegativePoseAnim[Random.Range(0,_NegativePoseAnim.Length)];
		// `Random.Range(0,100)` gives 0 to 99, and 34 of those values are divisible by 3, so about
		// 34% of opponents pick a negative pose and 66% a positive one.
		string randomAnimName = ((Random.Range(0,100) % 3) != 0 ? posingAnimation : negativePosingAnimation);
		FashionShowMain.pInstance.CrossFadeQueued(avatar,randomAnimName,0.3f,QueueMode.PlayNow);
	 }
	 
	 /// <summary>
	 /// Opponents return to walking here. The player's walk is queued separately by
	 /// `InvokeWalkAnimation`.
	 /// </summary>
	 void ResumeCatWalk()
	 {
		isAvatarPosing = false;
		for(var i=0;i<mCurrentAvatars;i++)
		{
			mAvatarSplineControl[i].enabled = true;
			GameObject lGameObject = null;
			if(i != 0)
			{
				lGameObject = FashionShowMain.pInstance.pOpponents[i - 1]._Avatar;
			}
			
			if(lGameObject != null)
				PlayAnimation(lGameObject,"WalkFashion",0.0f,WrapMode.Loop);
		}
	 }
	 
	 /// <summary>
	 /// Acts only for the player avatar. If several cameras are active, the last one in the array
	 /// is used.
	 /// </summary>
	 public void OnEnterPosingArea(GameObject avatar)
	 {
	 	if(avatar == PfAvatar) 
	 	{	
			 mFsBackBtn.Disable();
			 
			 Camera lCurrentCamera = null;
			 	foreach(Camera cam in CatWalkCamera)
				{
					if(cam.gameObject.active == true)
					{
						lCurrentCamera = cam;
					}
				}
			 
			if(lCurrentCamera != null)
			{
				mCameraReferancePosition = lCurrentCamera.transform.position;
				mCameraReferenceRotation = lCurrentCamera.transform.rotation;
				PauseCatWalk();	
				
				// Places the camera 2.5 units in front of and 1.5 above the avatar, aimed 0.8
				// above its origin.
				lCurrentCamera.transform.position = avatar.transform.position + avatar.transform.forward * 2.5f + avatar.transform.up * 1.5f;
				lCurrentCamera.transform.LookAt(avatar.transform.position + new Vector3(0.0f,0.8f,0.0f));
				
				mCurrentGestureIndex = 0;
				StartCoroutine("StartGesture");	
			}
	 	}
	 }
	 
	 /// <summary>
	 /// Assumes the camera active on entry is still the active one, since its saved pose is written
	 /// back.
	 /// </summary>
	 void ExitPosingArea()
	 {
		mFsBackBtn.Enable();
		Camera lCurrentCamera = null;
	 	foreach(Camera cam in CatWalkCamera)
		{
			if(cam.gameObject.active == true)
			{
				lCurrentCamera = cam;
			}
		}
		
		if(lCurrentCamera != null)
		{
			ResetGestureVariables();
			lCurrentCamera.transform.position = mCameraReferancePosition;
			lCurrentCamera.transform.rotation = mCameraReferenceRotation;
			ResumeCatWalk();	
		}
	 }
	 
	 public override void OnGUI()
	 {
		base.OnGUI();
         if(isAvatarPosing)
		 {
			if(mCurrentGestureSymbol != null)
			{		
             // Draws the arrow centred horizontally, 45 pixels from the top of the screen.
             GUI.DrawTexture(new Rect(Screen.width / 2 - FsGestureArrowWidth/2,45,FsGestureArrowWidth,FsGestureArrowHeight), mCurrentGestureSymbol);
			}
			
			
			// Check for animation finish to exit posing area
			if(isExitingFromPosing && IsPlayingAnimation(PfAvatar,"WalkFashion") == true)
			{
				isExitingFromPosing = false;
				ExitPosingArea();
				ResetGestureVariables();
			}
		 }
	 }
	 
	 public override void ProcessClicked(UiItem item)
	{
		if(item.GetName() == "FsBackBtn")
		{
			// Runs before the base handler sees the click.
			ExitCatwalk();
		}
		
		base.ProcessClicked(item);
	}
	 
	 /// <summary>
	 /// Mirrors the end-of-walk cleanup, but skips null splines, turns off every camera and returns
	 /// to the dressing room rather than judging.
	 /// </summary>
	 void ExitCatwalk()
	 {
		var lLastAvatarIndex = mCurrentAvatars - 1;
		// Send all the avatars to there initial spot
		for(var j=0;j <= lLastAvatarIndex ; j++)
		{
			if(j == 0)
			{
				PfAvatar.transform.position = Vector3.zero;
			}
			else
			{
				FashionShowMain.pInstance.pOpponents[j - 1]._Avatar.transform.position = Vector3.zero;
				
				AvatarData.ApplyAvatarGeometry(FashionShowMain.pInstance.pOpponents[j-1]._Avatar, 
													   "NULL",
													   "Legs/Root_J/Top/Root_Con/Spine01_J/Spine02_J/Spine03_J/Neck_J/Head_Con",
													   "Hat",
													   true,
													   (Shader)null,
													   (Texture)null); 
			}
		}
		
		// Destroy Splines of all avatars.
		for(var l=0;l <= lLastAvatarIndex;l++)
		{
			if(mAvatarSplineControl[l] != null)
				Destroy(mAvatarSplineControl[l]);
		}
		Runwaymusic.Stop();
		SetActiveCamera(-1);
		
		FashionShowMain.pInstance.pIsBackInMidGame = true;
		FashionShowMain.pInstance.pGameState = GameStates.DressingRoom;
	 }
	 
	/// <summary>
	/// Searches the object and every descendant, returning true when any of them has the clip and
	/// is playing it.
	/// </summary>
	bool IsPlayingAnimation (GameObject animObject,string anim)
	{		
		bool isAnimStarted = false;
		
		if(animObject.animation!=null)
		{
			if( animObject.animation.GetClip(anim)!=null)
			if( animObject.animation.IsPlaying(anim) )
				isAnimStarted = true;
		}
		
		foreach (Transform child in animObject.transform)
		{	
			bool lRetValue = IsPlayingAnimation(child.gameObject,anim);
			if(lRetValue == true)
			{
				isAnimStarted = true;
				break;
			}
		}
		return isAnimStarted;
	}
	 
	 /// <summary>
	 /// Each run handles a single arrow, since both exits break out of the loop; `ProcessKeyPress`
	 /// restarts the coroutine after each hit. One missed arrow ends the posing area with a
	 /// negative pose.
	 /// </summary>
	 IEnumerator StartGesture()
	 {
		for(;;)
		{
			yield return new WaitForSeconds(0.5f);
			
			if(mCurrentGestureIndex >= _GestureCountPerMarker)
			{
				mCurrentRequiredKeyPress = null;
				mCurrentGestureSymbol = null;
				if(_NegativePoseAnim.Length > 0)
				{
					string lPoseAnimation = _NegativePoseAnim[UnityEngine.Random.Range(0,_NegativePoseAnim.Length)];
					if(_SfxNegativeGesture != null)
					{
						SnChannel.Play(_SfxNegativeGesture,"",0,true);
					}
					FashionShowMain.pInstance.CrossFadeQueued(PfAvatar,lPoseAnimation,0.2f,QueueMode.PlayNow);
					Invoke("InvokeWalkAnimation",1.5f);
				}
				isExitingFromPosing = true;
				break;
			}
			
			// `Random.Range(0,100)` gives 0 to 99, so each of the four directions comes up 25
			// times in 100.
			int randomArrowKey = Random.Range(0,100) % 4;
			
			mcurrentGesture = null;
			switch(randomArrowKey)
			{
				case 0:
					mcurrentGesture = _LeftSymbol;
					mCurrentRequiredKeyPress = "Left";
					break;
				case 1:
					mcurrentGesture = _RightSymbol;
					mCurrentRequiredKeyPress = "Right";
					break;
				case 2:
					mcurrentGesture = _UpSymbol;
					mCurrentRequiredKeyPress = "Up";
					break;
				case 3:
					mcurrentGesture = _DownSymbol;
					mCurrentRequiredKeyPress = "Down";
					break;
			}				
			
			mCurrentGestureSymbol = mcurrentGesture._GreenArrow;  
			
			// The green arrow shows first, then the red one for the remaining time. With 2.0 each
			// lasts 1 s; with 3.0 (3 % 2 = 1) green lasts 2.5 s and red 0.5 s.
			if(_GestureTime % 2 == 0)
			{
				yield return new WaitForSeconds(_GestureTime / 2);
			}
			else
			{
				yield return new WaitForSeconds(_GestureTime / 2 + 1);
			}
			
			mCurrentGestureSymbol = mcurrentGesture._RedArrow;
			
			if(_GestureTime % 2 == 0)
			{
				yield return new WaitForSeconds(_GestureTime - _GestureTime / 2);
			}
			else
			{
				yield return new WaitForSeconds(_GestureTime - (_GestureTime / 2 + 1));
			}
			// Reached only when the red arrow times out without a correct press.
			mCurrentGestureSymbol = null;
			mCurrentRequiredKeyPress = null;
			mCurrentGestureSymbol = null;
			if(_NegativePoseAnim.Length > 0)
			{
				string lPoseAnimation = _NegativePoseAnim[UnityEngine.Random.Range(0,_NegativePoseAnim.Length)];
				if(_SfxNegativeGesture != null)
				{
					SnChannel.Play(_SfxNegativeGesture,"",0,true);
				}
				FashionShowMain.pInstance.CrossFadeQueued(PfAvatar,lPoseAnimation,0.2f,QueueMode.PlayNow);
				Invoke("InvokeWalkAnimation",1.5f);
			}
			isExitingFromPosing = true;
			break;
		}
	 }
	 
	 void ProcessKeyPress(string KeyType)
	 {
		if(isAvatarPosing == false)
		{
			return;
		}
		
		// Null between arrows, so presses during waits or after a hit are ignored. A wrong
		// direction is ignored with no penalty.
		if(mCurrentRequiredKeyPress == null)
		{
			return;
		}
		
		if(mCurrentRequiredKeyPress == KeyType)
		{
			if(_SfxPositiveGesture != null && PfAvatar!= null)
			{
				AudioSource.PlayClipAtPoint(_SfxPositiveGesture,PfAvatar.transform.position);
			}
			// Stops the timer by the same string name it was started with, so the timeout branch
			// cannot also run.
			StopCoroutine("StartGesture");
			mCurrentRequiredKeyPress = null;	
			
			mCurrentGestureSymbol = null;
			mCurrentGestureIndex++;
			mArrowHitCount++;
			
			// Same scoring as opponents get in `Initialize`: 20 points per hit, and the optimal
			// score as a percentage of the assignment optimum.
			FashionShowMain.pInstance.pAvatar._GesturePoints += _PointsPerGesture;
			FashionShowMain.pInstance.pAvatar._NonOptimalScore += _PointsPerGesture;
			FashionShowMain.pInstance.pAvatar._OptimalScore += (int)(_PointsPerGesture * 100 / FashionShowData.pInstance.GetCurrentAssignmentOptimalScore());
			
			// After enough hits the player strikes a positive pose and leaves the area; otherwise
			// the next arrow round starts.
			if(mArrowHitCount >= _GestureCountPerMarker)
			{
				string lPosingAnim = _PositivePoseAnim[UnityEngine.Random.Range(0,_PositivePoseAnim.Length)];
				FashionShowMain.pInstance.CrossFadeQueued(PfAvatar,lPosingAnim,0.2f,QueueMode.PlayNow);
				Invoke("InvokeWalkAnimation",1.5f);
				isExitingFromPosing = true;
			}
			else
			{
				StartCoroutine("StartGesture");
			}
		}
	 }
	 
	 void ResetGestureVariables()
	 {
		mCurrentGestureSymbol = null;
		mCurrentRequiredKeyPress = null;
		mCurrentGestureIndex = 0;
		mArrowHitCount = 0;	
		mcurrentGesture = null;
	}
	 
	 /// <summary>
	 /// `CompleteOthers` queues the walk after the current pose, which the exit check in `OnGUI`
	 /// waits for.
	 /// </summary>
	 void InvokeWalkAnimation()
	 {
		FashionShowMain.pInstance.CrossFadeQueued(PfAvatar,"WalkFashion",0.2f,QueueMode.CompleteOthers);
	 }
	 
	 /// <summary>
	 /// Stops music, disables the back button and halts placed avatars. `OnWiiTutorialDone` and
	 /// `OnWiiTutorialBack` undo each of these.
	 /// </summary>
	 public void ShowFashionTutorial()
	 {
		if(_TutorialDB != null)
		{
			SnChannel.StopPool("Music_Pool");
			mFsBackBtn.Disable();	
			SpawnTimeDiff = Time.time - mTime;
			mIsTutorialPlaying = true;
			_TutorialDB.active = true;
		
			UiTutorialDB tute = _TutorialDB.GetComponent(typeof(UiTutorialDB)) as UiTutorialDB;
			tute.PlayTutorial(TutorialType.GeneralNavigation,this.gameObject);
			
			for(var i=0;i<mCurrentAvatars;i++)
			{
				if(mAvatarSplineControl[i] != null)
					mAvatarSplineControl[i].enabled = false;
			}
		}
	 }
	 
	 public void OnWiiTutorialDone()
	 {
		int rand = Random.Range(0, _RunwayMusic.Length);
		Runwaymusic = SnChannel.Play(_RunwayMusic[rand],"Music_Pool",true);
		
		mFsBackBtn.Enable();
		
		mIsTutorialPlaying = false;
		// Restores the spawn timer. If the tutorial began 1.2 s after a spawn, elapsed time
		// resumes at 1.2 s however long the tutorial ran.
		mTime = Time.time - SpawnTimeDiff;
		
		for(var i=0;i<mCurrentAvatars;i++)
		{
			if(mAvatarSplineControl[i] != null)
				mAvatarSplineControl[i].enabled = true;
		}
	 }
	 
	 /// <summary>
	 /// Identical to `OnWiiTutorialDone`.
	 /// </summary>
	 public void OnWiiTutorialBack()
	 {
		int rand = Random.Range(0, _RunwayMusic.Length);
		Runwaymusic = SnChannel.Play(_RunwayMusic[rand],"Music_Pool",true);
		
		mFsBackBtn.Enable();
		
		mIsTutorialPlaying = false;	
		mTime = Time.time - SpawnTimeDiff;
		
		for(var i=0;i<mCurrentAvatars;i++)
		{
			if(mAvatarSplineControl[i] != null)
				mAvatarSplineControl[i].enabled = true;
		}
	 }
}
