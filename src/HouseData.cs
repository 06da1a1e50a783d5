using System;
using UnityEngine;

/// <summary>
/// The player's house as saved: one HouseDataPart per entry, its type (such as "Roof_GEO" or
/// "DEFAULT_TRIM") with the name chosen for it. The statics keep the live copy, read from and written
/// to the save slot through WsWebService.
/// </summary>
[Serializable]
public class HouseData
{
	public HouseDataPart[] Part;

	private static HouseData mInstance = null;

	/// <summary>
	/// The name saved for that entry type, or the default when the house has no such entry.
	/// </summary>
	public string FindPart(string inPartType, string inDefaultName)
	{
		if (Part != null)
		{
			foreach (HouseDataPart p in Part)
			{
				if (p != null && p.PartTypes == inPartType)
				{
					return p.PartNames;
				}
			}
		}

		return inDefaultName;
	}

	/// <summary>
	/// Reads the house of the loaded slot and sends it to the object in OnHouseDataReady. A slot
	/// with no house gives an empty one.
	/// </summary>
	public static void Init(GameObject inObject)
	{
		WsWebService.GetHouseData(ServiceEventHandler, inObject);
	}

	/// <summary>
	/// Writes the live house into the save slot, which WiiFrameUpdate then saves.
	/// </summary>
	public static void Save()
	{
		if (mInstance != null)
		{
			WsWebService.SetHouseData(mInstance, ServiceEventHandler, null);
		}
	}

	/// <summary>
	/// Empties the saved house, so the default house is built the next time it is read.
	/// </summary>
	public static void ResetData()
	{
		if (mInstance == null)
		{
			mInstance = new HouseData();
		}

		mInstance.Part = null;
		Save();
	}

	private static void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inType == WsServiceType.GET_HOUSE && inEvent == WsServiceEvent.COMPLETE)
		{
			mInstance = inObject as HouseData;
			if (mInstance == null)
			{
				mInstance = new HouseData();
			}

			GameObject go = inUserData as GameObject;
			if (go != null)
			{
				go.SendMessage("OnHouseDataReady", mInstance);
			}
		}
	}
}
