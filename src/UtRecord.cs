using UnityEngine;

/// <summary>
/// One record of a UtTable: a value for each of the table's fields (an array for the array types).
/// </summary>
public class UtRecord
{
	private UtTable		mTable;
	private object[]	mValues;

	public UtRecord(UtTable inTable, object[] inValues)
	{
		mTable = inTable;
		mValues = inValues;
	}

	/// <summary>
	/// The table that holds this record.
	/// </summary>
	public UtTable pTable { get { return mTable; } }

	/// <summary>
	/// The field's value. A missing field, or a T that is not the field's type, is logged as an
	/// error and gives default(T).
	/// </summary>
	public T GetValue<T>(int inField)
	{
		if (!IsFieldOf(inField, UtTable.GetUtType(typeof(T))))
			return default(T);
		return (T)mValues[inField];
	}

	/// <summary>
	/// The number of elements of an array field; 0 for a field the table lacks (index -1) or one that
	/// is no array.
	/// </summary>
	public int GetArraySize(int inField)
	{
		if (inField < 0 || inField >= mValues.Length)
			return 0;
		System.Array values = mValues[inField] as System.Array;
		return (values == null) ? 0 : values.Length;
	}

	/// <summary>
	/// An element of an array field of T. A missing field or element, or a field that is no array of
	/// T, is logged as an error and gives default(T).
	/// </summary>
	public T GetArrayElementValue<T>(int inField, int inIdx)
	{
		UtType elemType = UtTable.GetUtType(typeof(T));
		if (elemType == UtType.NONE || !IsFieldOf(inField, elemType + 1))
			return default(T);
		T[] values = (T[])mValues[inField];
		if (inIdx < 0 || inIdx >= values.Length)
		{
			Debug.LogError("Table " + mTable.pName + ": field " + mTable.GetFieldName(inField) + " has no element " + inIdx);
			return default(T);
		}
		return values[inIdx];
	}

	private bool IsFieldOf(int inField, UtType inType)
	{
		if (inField < 0 || inField >= mValues.Length)
		{
			Debug.LogError("Table " + mTable.pName + " has no field " + inField);
			return false;
		}
		if (inType == UtType.NONE || mTable.GetFieldType(inField) != inType)
		{
			Debug.LogError("Table " + mTable.pName + ": field " + mTable.GetFieldName(inField) + " is " + mTable.GetFieldType(inField) + ", read as " + inType);
			return false;
		}
		return true;
	}
}
