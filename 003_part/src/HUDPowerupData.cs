/*
 * Holds one HUD power-up slot. TurnOn copies the pad's duration into a countdown, and UpdateTimer
 * runs it down each frame. The HUD object gets StartPowerUp, FlashPowerUp and StopPowerUp messages
 * carrying _ItemName. Initialzie must run before TurnOn or TurnOff, because both send messages to
 * the interface object.
 */
using UnityEngine;

[System.Serializable]
public class HUDPowerupData
{
	// Keep these as string for readability in inspector
	public string _ItemName = "";
	public bool _NotDisableByOthers = true;
	public bool _DisableOthers = false;

	public int _AttackDamage = 0;
	
	// private data
	float mTimer = 0.0f;
	GameObject mInterfaceObject = null;
	RollerSquashPad mPadData = null;
	
	protected GameObject mObject = null;
	
	public void Initialzie( GameObject ifaceObj, GameObject gameObj)
	{
		mInterfaceObject = ifaceObj;
		mObject = gameObj;
	}
	
	public bool IsOn()
	{
		return ( mTimer > 0.0f);
	}

	public void TurnOn(RollerSquashPad pdata)
	{
		mPadData = pdata;
		mTimer = mPadData._Duration;

		mInterfaceObject.SendMessage("StartPowerUp", _ItemName);
	}

	public void TurnOff()
	{
		mTimer = 0.0f;

		mInterfaceObject.SendMessage("StopPowerUp", _ItemName);
	}
	
	public void UpdateTimer()
	{
		if (mTimer > 0)
		{
			// The flash is sent once, on the frame the timer crosses _FlashingStartTime, for
			// example going from 5.01 to 4.99 with the default of 5.
			float oldTimer = mTimer;
			mTimer -= Time.deltaTime;

			if (mInterfaceObject != null
				&& oldTimer > mPadData._FlashingStartTime
				&& mTimer <= mPadData._FlashingStartTime)
			{
				mInterfaceObject.SendMessage("FlashPowerUp", _ItemName);
			}
			
			if (mTimer <= 0.0f)
			{
				TurnOff();
				mPadData.OnTimeUp(mObject);
			}
		}
	}
}
