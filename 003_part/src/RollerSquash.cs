/*
 * Runs the roller-ball level. Awake shows the current level group and links the ball, camera and
 * this manager. Update drives cheat level switching and the power-up timers, and OnLevelReady
 * resets the game and starts the HUD countdown. Pads call StartPowerUp and StopPowerUp by item
 * name, and the ball records respawn markers in mLastRespawn. RespawnBall returns the ball to that
 * marker with its physics and power-ups reset, while PauseGame clears EnEnemy._Target when pausing
 * and points it at the ball when resuming.
 */
using UnityEngine;

public class RollerSquash : GmGameManager
{
	public GameObject[] _LevelGroups;
    public GameObject _Ball;
    public HUDPowerupData[] _PowerUpData;
    public Transform _StartMarker;
	public Transform mLastRespawn;
	
	public GameObject _Camera;

	[System.NonSerialized]
	public RollerSquashBall mBall;
	
	public RollerSquashCamera mCamera;
	
	public bool _UseGroupCheats = true;
	/// <summary>
	/// Static, so the chosen level group is shared across instances and outlasts this object.
	/// </summary>
	static public int mCurrentLevelGroupIndex = 0;
	
	private GameObject mUiGenericDB= null;
	
	public UiToolbarHUD mToolbarHUD = null;
	
	public bool mNeedCountdown = true;
	
	public void Awake()
	{
		if (_LevelGroups[mCurrentLevelGroupIndex] != null)
		{
			_LevelGroups[mCurrentLevelGroupIndex].SetActiveRecursively(true);
		}

		if (_HUDObject != null)
		{
		   mToolbarHUD = (UiToolbarHUD) _HUDObject.GetComponent("UiToolbarHUD");
		}
		
		// Override to ensure to test at RollerSquashLevel
		if (_Ball == null)
		{
			// Falls back to the prefab's scene paths when the inspector fields are empty.
			_Ball = GameObject.Find("PfRollerSquashLevel/RollerSquashBall");
		}
		
		mBall = (RollerSquashBall) _Ball.GetComponent("RollerSquashBall");
		mBall.mRollerSquash = this;
		
		if (_Camera == null)
		{
			_Camera = GameObject.Find("PfRollerSquashLevel/RollerSquashCamera");
		}
		
		mCamera = (RollerSquashCamera) _Camera.GetComponent("RollerSquashCamera");
		mCamera.mBall = mBall;
		
		MoveBallToStart();
	}
	
	public virtual void Update()
	{
		if(_UseGroupCheats)
		{
			// Cheat keys step through the groups with wrap-around: with 3 groups, + from index 2
			// gives 0 and - from 0 gives 2; the ball then restarts at _StartMarker.
			if (Input.GetKeyUp(KeyCode.Equals) || Input.GetKeyUp(KeyCode.KeypadPlus))
			{
				_LevelGroups[mCurrentLevelGroupIndex].SetActiveRecursively (false);
				mCurrentLevelGroupIndex++;
				if(mCurrentLevelGroupIndex >= _LevelGroups.Length)
				{
					mCurrentLevelGroupIndex = 0;
				}
				_LevelGroups[mCurrentLevelGroupIndex].SetActiveRecursively (true);
				mLastRespawn = _StartMarker;
				RespawnBall();
				Debug.Log("Current level: " + _LevelGroups[mCurrentLevelGroupIndex].name);
			}
			else if (Input.GetKeyUp(KeyCode.Minus) || Input.GetKeyUp(KeyCode.KeypadMinus))
			{
				_LevelGroups[mCurrentLevelGroupIndex].SetActiveRecursively (false);
				mCurrentLevelGroupIndex--;
				if(mCurrentLevelGroupIndex < 0)
				{
					mCurrentLevelGroupIndex = _LevelGroups.Length-1;
				}
				_LevelGroups[mCurrentLevelGroupIndex].SetActiveRecursively (true);
				mLastRespawn = _StartMarker;
				RespawnBall();
				Debug.Log("Current level: " + _LevelGroups[mCurrentLevelGroupIndex].name);
			}
		}
		
		// Timers freeze while paused, so a pause does not use up power-up time.
		if (!_Paused)
		{
			// Power up timers
			foreach (HUDPowerupData powerUp in _PowerUpData)
			{
				powerUp.UpdateTimer();
			}
		}
	}

	public override void PauseGame(bool t)
	{
		base.PauseGame(t);

		if (t)
		{
			EnEnemy._Target = null;
		}
		else
		{
			EnEnemy._Target = _Ball;
		}
	}

	public override void OnLevelReady()
	{
		base.OnLevelReady ();
		
		mToolbarHUD = (UiToolbarHUD) _HUDObject.GetComponent("UiToolbarHUD");
		_HUDObject.active = true;
		mToolbarHUD._Visible = false;
		
		EnEnemy._Target = null;
		
		ResetGame();
		mToolbarHUD.StartCountDown();
		mNeedCountdown = false;
		
		// Initialize the HUD power ups
		foreach (HUDPowerupData powerUp in _PowerUpData)
		{
			// Initialzie must come first, because TurnOff sends a message to the HUD object it
			// stores.
			powerUp.Initialzie(_HUDObject, _Ball);
			powerUp.TurnOff();
		}
		
		mBall.AttachAvatar();
	}
	
	public override void OnHealthUpdate(int hcount)
	{		
		base.OnHealthUpdate(hcount);
		
		if (hcount == 0)
		{
			PauseGame(true);
		}
	}
	
	/// <summary>
	/// With mNeedCountdown set, the ball waits paused for the HUD countdown; otherwise play resumes
	/// at once with enemies targeting the ball.
	/// </summary>
	public virtual void RespawnBall()
	{
		MoveBallToMarker(mLastRespawn.gameObject);
		mBall.Respawn();
		ResetPowerUps();
		
		if (mNeedCountdown == true)
		{
			mToolbarHUD.StartCountDown();
			PauseGame(true);
		}
		else
		{
			EnEnemy._Target = _Ball;
			PauseGame(false);
		}		
	}

	public virtual void MoveBallToStart()
	{
		MoveBallToMarker(_StartMarker.gameObject);
	}

	public virtual void MoveBallToMarker(GameObject newStartMarker)
	{
		_Ball.transform.position = newStartMarker.transform.position + Vector3.up * 1.5f;
		_Ball.transform.rotation = newStartMarker.transform.rotation;
		mLastRespawn = newStartMarker.transform;
	}
	
	public void ResetPowerUps()
	{
		foreach (HUDPowerupData powerUp in _PowerUpData)
		{
			powerUp.TurnOff();
		}		
	}

	public void StartPowerUp(RollerSquashPad pdata)
	{
		foreach (HUDPowerupData powerUp in _PowerUpData)
		{
			if (powerUp._ItemName == pdata._PowerUpItemName)
			{
				powerUp.TurnOn(pdata);
				
				// Turns off only the other power-ups whose _NotDisableByOthers is false.
				if (powerUp._DisableOthers)
				{
					// Turn off other power ups
					foreach (HUDPowerupData dposerUp in _PowerUpData)
					{
						if ((dposerUp != powerUp) && (dposerUp._NotDisableByOthers == false))
						{
							dposerUp.TurnOff();
						}
					}
				}
			}
		}
	}
	
	public void StopPowerUp(RollerSquashPad pdata)
	{
		StopPowerUp(pdata._PowerUpItemName);
	}
	
	public void StopPowerUp(string pname)
	{
		foreach (HUDPowerupData powerUp in _PowerUpData)
		{
			if (powerUp._ItemName == pname)
			{
				powerUp.TurnOff();
			}
		}
	}

	/// <summary>
	/// Sums _AttackDamage over the active power-ups; for example, active ones worth 5 and 10 give
	/// 15, and none active gives 0.
	/// </summary>
	public int GetAttackDamage()
	{
		int damageAmount = 0;
		
		foreach (HUDPowerupData powerUp in _PowerUpData)
		{
			if( powerUp.IsOn())
			{
				damageAmount += powerUp._AttackDamage;
			}
		}

		return damageAmount;
	}
	
	public virtual void OnYes()
	{
		mLastRespawn = _StartMarker;
		// mNeedCountdown is raised just for this RespawnBall call so it takes the countdown branch
		// and pauses, then cleared for later respawns.
		mNeedCountdown = true;
		PauseGame(false);
		RespawnBall();
		mNeedCountdown = false;
		ResetGame();
		Destroy(mUiGenericDB);
	}
	
	public virtual void OnNo()
	{
		Destroy(mUiGenericDB);
		mToolbarHUD.SetVisibility(false);
		AvAvatar.SetActive(false);
		RsResourceManager.LoadLevel("SeaLab");
	}
}
