using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The avatar's parts (the level names them, with the slots their geometry goes in) and the shared
/// styles, with the variations and styles read from the avatar parts table: a collection of tables
/// (UtDataIO) in which the table named after a part type lists its variations, and the table named
/// after a shared style (Skin, Eyes, Mouth) lists its styles.
/// </summary>
public class AvPartAssets : MonoBehaviour
{
	public AvPart[]	_PartInfo	= new AvPart[0];

	/// <summary>
	/// True while a part's assets load.
	/// </summary>
	public static bool	mIsLoading	= false;
	/// <summary>
	/// Whether the parts come from the store's data base, which offers locked items too.
	/// </summary>
	public static bool	mUseDB		= false;

	private static AvPartAssets								mInstance		= null;
	private static Dictionary<string, UtTable>				mTables			= new Dictionary<string, UtTable>();
	private static Dictionary<string, AvPart.SharedStyle>	mSharedStyles	= new Dictionary<string, AvPart.SharedStyle>();

	void Awake()
	{
		mInstance = this;
	}

	/// <summary>
	/// The part of that type, or null.
	/// </summary>
	public static AvPart GetPartData(string inPartType)
	{
		if (mInstance != null)
		{
			foreach (AvPart part in mInstance._PartInfo)
			{
				if (part._PartType == inPartType)
				{
					return part;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The shared style of that name, from its style table; null when the table has none.
	/// </summary>
	public static AvPart.SharedStyle GetSharedStyle(string inName)
	{
		AvPart.SharedStyle style;
		if (!mSharedStyles.TryGetValue(inName, out style))
		{
			UtTable table;
			if (!mTables.TryGetValue(inName, out table))
			{
				return null;
			}
			style = new AvPart.SharedStyle(inName, table);
			mSharedStyles[inName] = style;
		}
		return style;
	}

	/// <summary>
	/// Reads the avatar parts table, in place of the tables read before, and adds each part's
	/// variations from the table of its type.
	/// </summary>
	public static void Load(TextAsset inTable)
	{
		if (inTable == null)
		{
			return;
		}
		mIsLoading = true;
		mTables.Clear();
		UtDataIO.TableCollectionResAssign(inTable.bytes, mTables);
		mSharedStyles.Clear();
		if (mInstance != null)
		{
			foreach (AvPart part in mInstance._PartInfo)
			{
				UtTable table;
				if (mTables.TryGetValue(part._PartType, out table))
				{
					for (int i = 0; i < table.GetRecordCount(); i++)
					{
						part.AddVariation(table.GetRecord(i), mTables);
					}
				}
			}
		}
		mIsLoading = false;
	}

	/// <summary>
	/// Drops the variations, styles and tables loaded.
	/// </summary>
	public static void Release()
	{
		if (mInstance != null)
		{
			foreach (AvPart part in mInstance._PartInfo)
			{
				part._Variations = new AvPart.Variation[0];
			}
		}
		mTables.Clear();
		mSharedStyles.Clear();
	}
}
