using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The record of one save slot: the avatar, the house and the player's progress. WsWebService keeps
/// the loaded slot and hands each record out; WiiFrameUpdate writes the bytes of SaveGameSaveData
/// to the slot's NAND file and gives them back to LoadGameSaveData.
/// </summary>
[Serializable]
public class NewGameSaveData
{
	private AvatarData mAvatarData = null;
	private HouseData mHouseData = null;
	private ProductData mProductData = null;

	public AvatarData pAvatarData
	{
		get { return mAvatarData; }
		set { mAvatarData = value; }
	}

	public HouseData pHouseData
	{
		get { return mHouseData; }
		set { mHouseData = value; }
	}

	public ProductData pProductData
	{
		get { return mProductData; }
		set { mProductData = value; }
	}

	/// <summary>
	/// A new game: an avatar with no parts yet (the menus send such a slot to the avatar creator),
	/// an empty house (MyHouse then builds the default one) and progress at its start.
	/// </summary>
	public void InitGameSaveData()
	{
		mAvatarData = new AvatarData();
		mHouseData = new HouseData();
		mProductData = new ProductData();
		mProductData.LastScene = "AvatarCreator";
		mProductData.Step = ProductData.NO_CHANGE;
	}

	/// <summary>
	/// The slot read back from its bytes, or null when they hold no readable slot.
	/// </summary>
	public object LoadGameSaveData(byte[] inData)
	{
		NewGameSaveData loadGameSaveData = null;
		MemoryStream ms = new MemoryStream(inData);
		try
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new NewGameSaveDataBinder();
			loadGameSaveData = (NewGameSaveData)bf.Deserialize(ms);
		}
		catch (Exception e)
		{
			Debug.Log("Failed to deserialize. Reset game save record. Reason: " + e.Message);
		}
		finally
		{
			ms.Close();
		}

		return loadGameSaveData;
	}

	public byte[] SaveGameSaveData()
	{
		MemoryStream memoryStream = new MemoryStream();
		BinaryFormatter binaryFormat = new BinaryFormatter();
		binaryFormat.Serialize(memoryStream, this);
		byte[] outData = memoryStream.ToArray();
		memoryStream.Close();

		return outData;
	}
}
