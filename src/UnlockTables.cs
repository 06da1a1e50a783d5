using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gold level at which each avatar and house item unlocks, from the table tnUnlockLevels of the
/// data file UnlockTables in Resources: fields tfType (the asset kind, "Avatar" or "House"),
/// tfItemID and tfLevel. An item that the table does not list is unlocked from the start.
/// </summary>
public static class UnlockTables
{
	private static bool		mRead	= false;
	private static UtTable	mTable	= null;

	/// <summary>
	/// Whether an asset of that kind unlocks at a level above inBefore and up to inAfter.
	/// </summary>
	public static bool IsNewAssetUnlocked(string inType, int inBefore, int inAfter)
	{
		UtTable table = GetTable();
		for (int i = 0; table != null && i < table.GetRecordCount(); i++)
		{
			int level = table.GetValue<int>(table.GetFieldIndex("tfLevel"), i);
			if (table.GetValue<string>(table.GetFieldIndex("tfType"), i) == inType && level > inBefore && level <= inAfter)
				return true;
		}
		return false;
	}

	/// <summary>
	/// The level at which the item of that kind unlocks; 0 for an item that the table does not list.
	/// </summary>
	public static int GetUnlockLevel(string inType, int inItemID)
	{
		UtTable table = GetTable();
		for (int i = 0; table != null && i < table.GetRecordCount(); i++)
		{
			if (table.GetValue<string>(table.GetFieldIndex("tfType"), i) == inType
				&& table.GetValue<int>(table.GetFieldIndex("tfItemID"), i) == inItemID)
				return table.GetValue<int>(table.GetFieldIndex("tfLevel"), i);
		}
		return 0;
	}

	/// <summary>
	/// The table, read on first use.
	/// </summary>
	private static UtTable GetTable()
	{
		if (!mRead)
		{
			mRead = true;
			Dictionary<string, UtTable> tables = new Dictionary<string, UtTable>();
			TextAsset asset = Resources.Load("UnlockTables", typeof(TextAsset)) as TextAsset;
			if (asset != null)
				UtDataIO.TableCollectionResAssign(asset.bytes, tables);
			if (!tables.TryGetValue("tnUnlockLevels", out mTable))
				Debug.LogError("No unlock table tnUnlockLevels in Resources/UnlockTables");
		}
		return mTable;
	}
}
