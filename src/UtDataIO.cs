using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Reads the game's data tables. A data file is a collection of named tables in XML:
/// <code>
/// &lt;Tables&gt;
///   &lt;Table name="tnCredits"&gt;
///     &lt;Field name="tfString" type="STRING"/&gt;
///     &lt;Field name="tfBold" type="SLONG"/&gt;
///     &lt;Record tfString="Producer" tfBold="1"/&gt;
///   &lt;/Table&gt;
/// &lt;/Tables&gt;
/// </code>
/// A field's type is a UtType: ULONG, SLONG, FLOAT, STRING, VECTOR3D ("x,y,z") or one of their
/// _ARRAY types (elements separated by ';'). A record gives a field's value in the attribute named
/// after it; a field it leaves out is empty ("", 0, a zero vector, no elements).
/// </summary>
public static class UtDataIO
{
	/// <summary>
	/// Reads the tables of the data and assigns each to the dictionary under its name. Faults are
	/// logged as errors: an unreadable file adds nothing, a table with a field of no readable type
	/// is left out, a value that is not of its field's type or names no field is left empty.
	/// </summary>
	public static void TableCollectionResAssign(byte[] inBytes, Dictionary<string, UtTable> inTables)
	{
		XElement root;
		try
		{
			root = XDocument.Load(new MemoryStream(inBytes)).Root;
		}
		catch (XmlException e)
		{
			Debug.LogError("Table data is not readable: " + e.Message);
			return;
		}

		foreach (XElement tableElement in root.Elements("Table"))
		{
			UtTable table = ReadTable(tableElement);
			if (table != null)
				inTables[table.pName] = table;
		}
	}

	private static UtTable ReadTable(XElement inElement)
	{
		UtTable table = new UtTable((string)inElement.Attribute("name"));
		foreach (XElement field in inElement.Elements("Field"))
		{
			UtType type;
			string typeName = (string)field.Attribute("type");
			if (!Enum.TryParse(typeName, out type) || ParseValue(type, "") == null)
			{
				Debug.LogError("Table " + table.pName + ": field " + (string)field.Attribute("name") + " has no readable type " + typeName);
				return null;
			}
			table.AddField((string)field.Attribute("name"), type);
		}

		foreach (XElement record in inElement.Elements("Record"))
		{
			object[] values = new object[table.GetFieldCount()];
			for (int i = 0; i < values.Length; i++)
				values[i] = ParseValue(table.GetFieldType(i), "");

			foreach (XAttribute attr in record.Attributes())
			{
				int field = table.GetFieldIndex(attr.Name.LocalName);
				object value = (field == -1) ? null : ParseValue(table.GetFieldType(field), attr.Value);
				if (field == -1)
					Debug.LogError("Table " + table.pName + " record " + table.GetRecordCount() + ": no field " + attr.Name.LocalName);
				else if (value == null)
					Debug.LogError("Table " + table.pName + " record " + table.GetRecordCount() + ": " + attr.Name.LocalName + " \"" + attr.Value + "\" is no " + table.GetFieldType(field));
				else
					values[field] = value;
			}
			table.AddRecord(values);
		}
		return table;
	}

	/// <summary>
	/// The value that the text gives for the type (an array for the array types), or null when it
	/// gives none or the type is not a table field type.
	/// </summary>
	private static object ParseValue(UtType inType, string inText)
	{
		switch (inType)
		{
		case UtType.ULONG_ARRAY:	return ParseArray<uint>(UtType.ULONG, inText);
		case UtType.SLONG_ARRAY:	return ParseArray<int>(UtType.SLONG, inText);
		case UtType.FLOAT_ARRAY:	return ParseArray<float>(UtType.FLOAT, inText);
		case UtType.STRING_ARRAY:	return ParseArray<string>(UtType.STRING, inText);
		case UtType.VECTOR3D_ARRAY:	return ParseArray<Vector3>(UtType.VECTOR3D, inText);
		}

		string text = inText.Trim();
		CultureInfo inv = CultureInfo.InvariantCulture;
		switch (inType)
		{
		case UtType.STRING:
			return inText;
		case UtType.ULONG:
			uint u;
			if (text.Length == 0) return 0u;
			return uint.TryParse(text, NumberStyles.Integer, inv, out u) ? (object)u : null;
		case UtType.SLONG:
			int s;
			if (text.Length == 0) return 0;
			return int.TryParse(text, NumberStyles.Integer, inv, out s) ? (object)s : null;
		case UtType.FLOAT:
			float f;
			if (text.Length == 0) return 0f;
			return float.TryParse(text, NumberStyles.Float, inv, out f) ? (object)f : null;
		case UtType.VECTOR3D:
			if (text.Length == 0) return Vector3.zero;
			string[] parts = text.Split(',');
			float x, y, z;
			if (parts.Length == 3 && float.TryParse(parts[0], NumberStyles.Float, inv, out x)
				&& float.TryParse(parts[1], NumberStyles.Float, inv, out y) && float.TryParse(parts[2], NumberStyles.Float, inv, out z))
				return new Vector3(x, y, z);
			return null;
		}
		return null;
	}

	private static object ParseArray<T>(UtType inElementType, string inText)
	{
		if (inText.Trim().Length == 0)
			return new T[0];
		string[] parts = inText.Split(';');
		T[] values = new T[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			object value = ParseValue(inElementType, parts[i]);
			if (value == null)
				return null;
			values[i] = (T)value;
		}
		return values;
	}
}
