/*
 * Serializable holders for avatar part data: a component holds info entries, each listing parts
 * with a type string, x/y/z offsets, and arrays of geometry and texture names.
 */
using System;
using UnityEngine;

[System.SerializableAttribute()]
public class AvatarXMLInfo {
    
    public ADPart[] partField;
}

[System.SerializableAttribute()]
public class ADPart {
	
	public string partTypeField = null;
	
	public ADPartOffset[] offsetsField = null;

	public string[] geometriesField = null;

	public string[] texturesField = null;
}

[System.SerializableAttribute()]
public class ADPartOffset {

	public float xField;

	public float yField;

	public float zField;
}

public class AvatarXMLData : MonoBehaviour
{	
	public AvatarXMLInfo[] _AvatarXMLInfo;
}
