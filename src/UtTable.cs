using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One named table of the game's data: named fields of one UtType each, and records that hold a
/// value for every field. UtDataIO reads the tables of a data file.
/// </summary>
public class UtTable
{
	private string			mName;
	private List<string>	mFieldNames		= new List<string>();
	private List<UtType>	mFieldTypes		= new List<UtType>();
	private List<UtRecord>	mRecords		= new List<UtRecord>();

	public UtTable(string inName)
	{
		mName = inName;
	}

	public string pName { get { return mName; } }

	/// <summary>
	/// Adds a field and returns its index.
	/// </summary>
	public int AddField(string inName, UtType inType)
	{
		mFieldNames.Add(inName);
		mFieldTypes.Add(inType);
		return mFieldNames.Count - 1;
	}

	/// <summary>
	/// Adds a record holding one value a field, in field order.
	/// </summary>
	public UtRecord AddRecord(object[] inValues)
	{
		UtRecord rec = new UtRecord(this, inValues);
		mRecords.Add(rec);
		return rec;
	}

	/// <summary>
	/// The index of the field of that name, or -1 when the table has none.
	/// </summary>
	public int GetFieldIndex(string inName)
	{
		return mFieldNames.IndexOf(inName);
	}

	public int GetFieldCount()
	{
		return mFieldNames.Count;
	}

	/// <summary>
	/// The field's name, or "" for an index the table has no field at.
	/// </summary>
	public string GetFieldName(int inField)
	{
		return (inField >= 0 && inField < mFieldNames.Count) ? mFieldNames[inField] : "";
	}

	/// <summary>
	/// The field's type, or NONE for an index the table has no field at.
	/// </summary>
	public UtType GetFieldType(int inField)
	{
		return (inField >= 0 && inField < mFieldTypes.Count) ? mFieldTypes[inField] : UtType.NONE;
	}

	public int GetRecordCount()
	{
		return mRecords.Count;
	}

	/// <summary>
	/// The record at that index, or null (with an error) past the end.
	/// </summary>
	public UtRecord GetRecord(int inRecord)
	{
		if (inRecord < 0 || inRecord >= mRecords.Count)
		{
			Debug.LogError("Table " + mName + " has no record " + inRecord);
			return null;
		}
		return mRecords[inRecord];
	}

	/// <summary>
	/// The value of a field in a record. A missing record or field, or a T that is not the field's
	/// type, is logged as an error and gives default(T).
	/// </summary>
	public T GetValue<T>(int inField, int inRecord)
	{
		UtRecord rec = GetRecord(inRecord);
		return (rec == null) ? default(T) : rec.GetValue<T>(inField);
	}

	/// <summary>
	/// The UtType whose values are of that type (uint ULONG, int SLONG, float FLOAT, string STRING,
	/// Vector3 VECTOR3D), else NONE. Each array type follows its element type in UtType.
	/// </summary>
	public static UtType GetUtType(System.Type inType)
	{
		if (inType == typeof(uint)) return UtType.ULONG;
		if (inType == typeof(int)) return UtType.SLONG;
		if (inType == typeof(float)) return UtType.FLOAT;
		if (inType == typeof(string)) return UtType.STRING;
		if (inType == typeof(Vector3)) return UtType.VECTOR3D;
		return UtType.NONE;
	}
}
