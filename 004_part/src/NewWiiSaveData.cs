/*
 * Keeps two pieces of shared save state, player icon choices and the game save record, and turns
 * them into byte arrays and back with BinaryFormatter. WsWebService holds each as a static
 * instance that its methods create on first use. A successful load swaps in the newly read object,
 * while a failed load resets the existing one to its initial values. The Get and Set methods
 * answer through the callback at once, with COMPLETE and progress 1.0. The Set methods then force
 * a save through WiiFrameUpdate. Init or a load must run before any Get or Set, because while the
 * game save is null those calls return without ever invoking the callback.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[Serializable()]
public class NewUserIconData
{
	/// <summary>
	/// The fields start at 0, while InitUserIconSaveData sets them to -1, so a fresh instance reads
	/// 0 until it is initialised.
	/// </summary>
	private int mPlayer1Icon = 0;
	private int mPlayer2Icon = 0;
	private int mPlayer3Icon = 0;

	public NewUserIconData ()
	{

	}

	public int pPlayer1Icon
	{
		get { return mPlayer1Icon; }
		set { mPlayer1Icon = value; }
	}

	public int pPlayer2Icon
	{
		get { return mPlayer2Icon; }
		set { mPlayer2Icon = value; }
	}

	public int pPlayer3Icon
	{
		get { return mPlayer3Icon; }
		set { mPlayer3Icon = value; }
	}

	public void InitUserIconSaveData ()
	{
		mPlayer1Icon = -1;
		mPlayer2Icon = -1;
		mPlayer3Icon = -1;
	}

	/// <summary>
	/// This returns a separate deserialized object and leaves this instance unchanged. A stream
	/// holding some other type fails the cast inside the try, so the method returns null. A null
	/// inData throws from the MemoryStream constructor, which sits before the try, so that
	/// exception is not caught here.
	/// </summary>
	public NewUserIconData LoadUserIconSaveData (byte[] inData)
	{
		NewUserIconData loadUserIconData = null;
		MemoryStream ms = new MemoryStream (inData);
		try
		{
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new NewGameSaveDataBinder ();
			loadUserIconData = (NewUserIconData)bf.Deserialize (ms);
		}
		catch(Exception e)
		{
			Debug.Log("Failed to deserialize. Reset user icon record. Reason: " + e.Message);
		}
		finally
		{
			// Runs on both the success and the failure path, so the stream is closed even when
			// deserialization throws.
			ms.Close ();
		}

		return loadUserIconData;
	}

	/// <summary>
	/// Serializes this whole object, private fields included, into the byte format that
	/// LoadUserIconSaveData reads back.
	/// </summary>
	public byte[] SaveUserIconSaveData ()
	{
		MemoryStream memoryStream = new MemoryStream ();
		BinaryFormatter binaryFormat = new BinaryFormatter ();
		binaryFormat.Serialize ( memoryStream, this );
		byte[] outData = memoryStream.ToArray ();
		memoryStream.Close ();

		return outData;
	}
}

public class WsWebService
{
	static public NewUserIconData mWiiUserIcon = null;
	static public NewGameSaveData mWiiSaveGame = null;

	public WsWebService ()
	{

	}

	static public void InitGameSaveData ()
	{
		if (mWiiSaveGame == null)
		{
			mWiiSaveGame = new NewGameSaveData ();
		}

		mWiiSaveGame.InitGameSaveData ();
	}

	/// <summary>
	/// On success the static reference is replaced, so code still holding the old object keeps
	/// stale data. When the load returns null, the current contents are wiped back to initial
	/// values and false is returned.
	/// </summary>
	static public bool LoadGameSaveData (byte[] inData)
	{
		bool isSuccessful = false;

		if (mWiiSaveGame == null)
		{
			mWiiSaveGame = new NewGameSaveData ();
		}

		NewGameSaveData mWiiSaveGameTemp = (NewGameSaveData)mWiiSaveGame.LoadGameSaveData (inData);
		if (mWiiSaveGameTemp != null)
		{
			mWiiSaveGame = mWiiSaveGameTemp;

			isSuccessful = true;
		}
		else
		{
			mWiiSaveGame.InitGameSaveData ();

			isSuccessful = false;
		}

		return isSuccessful;
	}

	/// <summary>
	/// A missing record is created and initialised first, so this returns the bytes of a default
	/// record rather than null.
	/// </summary>
	static public byte[] SaveGameSaveData ()
	{
		if (mWiiSaveGame == null)
		{
			mWiiSaveGame = new NewGameSaveData ();
			mWiiSaveGame.InitGameSaveData ();
		}

		if (mWiiSaveGame != null)
		{
			Debug.Log ("WsWebService.SaveGameSaveData");
			return mWiiSaveGame.SaveGameSaveData ();
		}
		else
		{
			Debug.Log ("WsWebService.SaveGameSaveData null object");
		}

		return null;
	}

	static public void InitUserIconSaveData ()
	{
		if (mWiiUserIcon == null)
		{
			mWiiUserIcon = new NewUserIconData ();
		}

		mWiiUserIcon.InitUserIconSaveData ();
	}
	
	/// <summary>
	/// This follows the same pattern as LoadGameSaveData. On failure every icon becomes -1.
	/// </summary>
	static public bool LoadUserIconSaveData (byte[] inData)
	{
		Debug.Log ("WsWebService.LoadUserIconSaveData");
		bool isSuccessful = false;
		
		if (mWiiUserIcon == null)
		{
			mWiiUserIcon = new NewUserIconData ();
		}
		
		NewUserIconData mWiiUserIconTemp = (NewUserIconData)mWiiUserIcon.LoadUserIconSaveData (inData);
		if (mWiiUserIconTemp != null)
		{
			mWiiUserIcon = mWiiUserIconTemp;

			Debug.Log ("play1 icon = " + mWiiUserIcon.pPlayer1Icon);
			Debug.Log ("play2 icon = " + mWiiUserIcon.pPlayer2Icon);
			Debug.Log ("play3 icon = " + mWiiUserIcon.pPlayer3Icon);

			isSuccessful = true;
		}
		else
		{
			Debug.Log ("WsWebService.LoadUserIconSaveData mWiiUserIconTemp == null");

			mWiiUserIcon.InitUserIconSaveData ();
			
			isSuccessful = false;
		}

		return isSuccessful;
	}

	/// <summary>
	/// A missing record is created and initialised to -1 icons before it is serialized.
	/// </summary>
	static public byte[] SaveUserIconSaveData ()
	{
		if (mWiiUserIcon == null)
		{
			mWiiUserIcon = new NewUserIconData ();
			mWiiUserIcon.InitUserIconSaveData ();
		}

		if (mWiiUserIcon != null)
		{
			Debug.Log ("WsWebService.SaveUserIconSaveData");
			return mWiiUserIcon.SaveUserIconSaveData ();
		}
		else
		{
			Debug.Log ("WsWebService.SaveUserIconSaveData null object");
		}
		
		return null;
	}

	/// <summary>
	/// Creates any missing instance without calling its Init method, so icons created here stay 0
	/// rather than -1.
	/// </summary>
	static public void Init ()
	{
		if (mWiiUserIcon == null)
		{
			mWiiUserIcon = new NewUserIconData ();
		}

		if (mWiiSaveGame == null)
		{
			mWiiSaveGame = new NewGameSaveData ();
		}
	}

	/// <summary>
	/// The callback runs synchronously before this returns. With a null callback or no save record,
	/// nothing happens at all.
	/// </summary>
	static public void GetAvatarData (WsServiceEventHandler inCallback, object inUserData)
	{
		if (inCallback != null && mWiiSaveGame != null)
		{
			inCallback (WsServiceType.GET_AVATAR, WsServiceEvent.COMPLETE, 1.0f, mWiiSaveGame.pAvatarData, inUserData);
		}
	}

	/// <summary>
	/// The data is stored only when a callback is given. Both branches report true, and a save is
	/// forced even when the same reference is passed in again.
	/// </summary>
	static public void SetAvatarData (AvatarData inData, WsServiceEventHandler inCallback, object inUserData)
	{
		if (inCallback != null && mWiiSaveGame != null)
		{
			if (inData == mWiiSaveGame.pAvatarData)
			{
				inCallback (WsServiceType.SET_AVATAR, WsServiceEvent.COMPLETE, 1.0f, true, inUserData);
			}
			else
			{
				mWiiSaveGame.pAvatarData = inData;

				inCallback (WsServiceType.SET_AVATAR, WsServiceEvent.COMPLETE, 1.0f, true, inUserData);
			}
			
			// This runs after the callback has already reported COMPLETE.
			WiiFrameUpdate.ForcedSaveRecord ();
		}
	}

	static public void GetProductData (WsServiceEventHandler inCallback, object inUserData)
	{
		if (inCallback != null && mWiiSaveGame != null)
		{
			inCallback (WsServiceType.GET_PRODUCT, WsServiceEvent.COMPLETE, 1.0f, mWiiSaveGame.pProductData, inUserData);
		}
	}
	
	/// <summary>
	/// Follows the same store, report and forced-save pattern as SetAvatarData.
	/// </summary>
	static public void SetProductData (ProductData inData, WsServiceEventHandler inCallback, object inUserData)
	{
		if (inCallback != null && mWiiSaveGame != null)
		{
			if (inData == mWiiSaveGame.pProductData)
			{
				inCallback (WsServiceType.SET_PRODUCT, WsServiceEvent.COMPLETE, 1.0f, true, inUserData);
			}
			else
			{
				mWiiSaveGame.pProductData = inData;

				inCallback (WsServiceType.SET_PRODUCT, WsServiceEvent.COMPLETE, 1.0f, true, inUserData);
			}
			
			WiiFrameUpdate.ForcedSaveRecord ();
		}
	}

	static public void GetHouseData (WsServiceEventHandler inCallback, object inUserData)
	{
		if (inCallback != null && mWiiSaveGame != null)
		{
			inCallback (WsServiceType.GET_HOUSE, WsServiceEvent.COMPLETE, 1.0f, mWiiSaveGame.pHouseData, inUserData);
		}
	}
	
	/// <summary>
	/// Follows the same store, report and forced-save pattern as SetAvatarData.
	/// </summary>
	static public void SetHouseData (HouseData inData, WsServiceEventHandler inCallback, object inUserData)
	{
		if (inCallback != null && mWiiSaveGame != null)
		{
			if (inData == mWiiSaveGame.pHouseData)
			{
				inCallback (WsServiceType.SET_HOUSE, WsServiceEvent.COMPLETE, 1.0f, true, inUserData);
			}
			else
			{
				mWiiSaveGame.pHouseData = inData;

				inCallback (WsServiceType.SET_HOUSE, WsServiceEvent.COMPLETE, 1.0f, true, inUserData);
			}
			
			WiiFrameUpdate.ForcedSaveRecord ();
		}
	}
}
