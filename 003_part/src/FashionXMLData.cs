/*
 * Plain serializable classes hold fashion collection data, nested as collection → assignments →
 * category and attribute entries, each entry pairing an item name with points. FashionXMLData is a
 * component that exposes one FashionXMLInfo, an array of collections, as an inspector field.
 */
using UnityEngine;
using System;
// -----------------------------------------------
// Content file to save XML information into data structure
// -----------------------------------------------
	
	
[System.SerializableAttribute()]
public class FSDataFashionCollection {
	
	public string collectionDisplayNameField;
	
	/// <summary>
	/// Level and store identifiers for the collection; nothing shown here reads them.
	/// </summary>
	public int collectionLevelIDField;
	
	public int storeIDField;
	
	public bool membersOnlyField;
	
	public FSDataFashionCollectionAssignment[] assignmentField;
}

[System.SerializableAttribute()]
public class FSDataFashionCollectionAssignment {
	
	public string levelDifficultyField;
	
	public string displayTextField;
	
	/// <summary>
	/// Points total that an assignment treats as a perfect outfit.
	/// </summary>
	public int optimalScoreField;
	
	public FSDataFashionCollectionAssignmentCategory[] categoryField;
	
	public FSDataFashionCollectionAssignmentAttribute[] attributeField;
}

[System.SerializableAttribute()]
public class FSDataFashionCollectionAssignmentCategory {
	
	public string itemNameField;
	
	public int pointsField;
}

[System.SerializableAttribute()]
public class FSDataFashionCollectionAssignmentAttribute {
	
	public string itemNameField;
	
	public int pointsField;
}

[System.SerializableAttribute()]
public class FashionXMLInfo {
	public FSDataFashionCollection[] fashionCollectionField;	
}

public class FashionXMLData : MonoBehaviour {
	public FashionXMLInfo _FashionXMLInfo;
}
