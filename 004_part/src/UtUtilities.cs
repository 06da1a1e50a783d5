using UnityEngine;

/// <summary>
/// Callers can test status &lt; 0 for failure, since only NO_ERROR is non-negative.
/// </summary>
public enum UtStatus
{	// These errors must either be zero or negative
	NO_ERROR						= 0,
	ERROR_UNKNOWN					= -1,	// unknow error
	ERROR_NOT_IMPLEMENTED			= -2,	// method not implemented 
	ERROR_PARAMS					= -3,	// bad input paramaters 
	ERROR_MEMORY					= -4,	// memory failure
	ERROR_NOT_FOUND					= -5,	// Not found
	ERROR_OUT_OF_RANGE				= -6,	// out of range
	ERROR_INVALID_OPERATION			= -7,	// invalid operation
	ERROR_TYPE_MISMATCH				= -8,	// type mismatch
};

/// <summary>
/// From ULONG onward each array kind is its scalar kind plus one, e.g. FLOAT 6, FLOAT_ARRAY 7.
/// </summary>
public enum UtType
{
	NONE				= 0,
	ARRAY,
	ULONG,
	ULONG_ARRAY,
	SLONG,
	SLONG_ARRAY,
	FLOAT,
	FLOAT_ARRAY,
	STRING,
	STRING_ARRAY,
	VECTOR3D,
	VECTOR3D_ARRAY,
	UTDICT,
	UTDICT_ARRAY,
	UTTABLE,
	UTTABLE_ARRAY,
	UTDATA,
	UTDATA_ARRAY,
	VOIDPTR,
	VOIDPTR_ARRAY,
	IDSTRING,
	IDSTRING_ARRAY,
	KEYSTRING,
	KEYSTRING_ARRAY,
};

public struct UtIDResEntry
{
	public uint mKey;
	public uint mID;
};

public struct UtDictResEntry
{
	public uint mKey;
	public uint mType;
	public uint mTypeFlags;
	public uint mLength;
	public uint mData;
};

public struct UtTableArrayResEntry
{
	public const uint FLAG_TABLE_ARRAY_NONE			= 0;
	/// <summary>
	/// Bit 0; test with (mFlags &amp; FLAG_TABLE_ARRAY_DEFAULT) != 0.
	/// </summary>
	public const uint FLAG_TABLE_ARRAY_DEFAULT		= (1 << 0);
	
	public uint mFlags;
	public uint mType;
	
	public uint mLength;
	public uint mElementCount;
};

public enum UtAsyncEvent
{
	NONE = 0,
	PROGRESS,
	COMPLETE,
	ERROR,
};

public delegate void UtWWWEventHandler(UtAsyncEvent inEvent, UtIWWWAsync inWWWInterface);
