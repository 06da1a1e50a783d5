/*
 * Tracks which collection and assignment of a loaded fashion-show catalogue is current. Every
 * query reads collections through the static pInstance rather than through the object it is called
 * on, so pInstance must be set to the loaded catalogue first. Setting pCurrentCollectionName
 * selects a collection by display name. LoadNextAssignment then steps the difficulty and picks a
 * random matching assignment, which the GetCurrentAssignment methods read until ResetStates or
 * ResetAssignmentData clears the selection.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class FashionShowData
{

    private FashionShowDataFashionCollection[] fashionCollectionField;

    static FashionShowData mInstance = null;
    string mCurrentCollectionName = null;

    AssignmentType mCurrentAssignmentType = AssignmentType.None;    
    int mTotalAvailableAssignments = 0;
    /// <summary>
    /// Becomes -1 after a failed name lookup; FindAssignment and GetAssignmentDescription treat a
    /// negative value as no collection.
    /// </summary>
    int mCurrentCollectionIndex = 0;
    /// <summary>
    /// 1-based position within the collection's Assignment array; 0 means no assignment is chosen.
    /// </summary>
    int mCurrentAssignmentIndex = 0;
    string mCurrentAssignmentName = null;   

    public FashionShowData()
    {

    }
    [XmlElementAttribute("FashionCollection")]
    public FashionShowDataFashionCollection[] FashionCollection
    {
        get
        {
            return this.fashionCollectionField;
        }
        set
        {
            this.fashionCollectionField = value;
        }
    }

    public static FashionShowData pInstance
    {
        set { mInstance = value; }
        get { return mInstance; }
    }

    public string pCurrentCollectionName
    {
        // Assigning a name runs the lookup at once, so the index fields change as a side effect of
        // this assignment.
        set
        {
            mCurrentCollectionName = value;
            SelectCollection();
        }
        get { return mCurrentCollectionName; }
    }
    public AssignmentType pCurrentAssignmentType
    {
        get { return mCurrentAssignmentType; }
    }
    public int pCurrentCollectionIndex
    {
        get { return mCurrentCollectionIndex; }
    }
    public int pCurrentAssignmentIndex
    {
        get { return mCurrentAssignmentIndex; }
    }
    public string pCurrentAssignmentName
    {
        get { return mCurrentAssignmentName; }
    }

    public string[] GetCollectionNames()
    {
        string[] collectionNames = new string[mInstance.FashionCollection.Length];

        int index = 0;
        foreach (FashionShowDataFashionCollection collection in mInstance.FashionCollection)
        {
            collectionNames[index] = collection.CollectionDisplayName;
            index++;
        }
        return collectionNames;
    }

    /// <summary>
    /// Scans for the first collection whose display name equals the current name exactly; on a
    /// match index stays below Length and the assignment index resets to 0. With no match the loop
    /// ends at index == Length, so for example 3 collections give index 3 and the collection index
    /// becomes -1; an empty catalogue also yields -1.
    /// </summary>
    void SelectCollection()
    {
        string[] collectionNames = new string[mInstance.FashionCollection.Length];
        int index = 0;
        foreach (FashionShowDataFashionCollection collection in mInstance.FashionCollection)
        {
            if (collection.CollectionDisplayName == mCurrentCollectionName)
            {
                mCurrentCollectionIndex = index;
                mCurrentAssignmentIndex = 0;
                break;
            }
            index++;
        }

        if (index >= mInstance.FashionCollection.Length)
            mCurrentCollectionIndex = -1;
    }

    public bool isMembersOnly( string collectionName )
    {
        return false;
    }
    /// <summary>
    /// Returns the StoreID of the first collection with that exact display name, or 0 when none
    /// matches.
    /// </summary>
    public int GetStoreID(string collectionName)
    {
        foreach (FashionShowDataFashionCollection collection in mInstance.FashionCollection)
        {
            if (collection.CollectionDisplayName == collectionName)
            {
                return collection.StoreID;
            }
        }
        return 0;
    }

    /// <summary>
    /// Difficulty cycles None or Hard to Easy, Easy to Medium and Medium to Hard, so repeated calls
    /// go Easy, Medium, Hard, Easy, and so on.
    /// </summary>
    public void LoadNextAssignment()
    {
        if (mCurrentAssignmentType == AssignmentType.None ||
            mCurrentAssignmentType == AssignmentType.Hard)
        {
            mCurrentAssignmentType = AssignmentType.Easy;
            
        }
        else if (mCurrentAssignmentType == AssignmentType.Easy)
        {
            mCurrentAssignmentType = AssignmentType.Medium;
        }
        else if (mCurrentAssignmentType == AssignmentType.Medium)
        {
            mCurrentAssignmentType = AssignmentType.Hard;
        }
        mCurrentAssignmentIndex = FindAssignment();
    }

    // create list of assignments of the given type and pick one at random
    int FindAssignment()
    {
        List<int> availableIndexes = new List<int>();

        int resultIndex = 0;
        if (mCurrentCollectionIndex < 0)
            return resultIndex;
        // Indices are 1-based so that 0 can mean no match; for assignments [Easy, Hard, Easy] and
        // type Easy, the list becomes {1, 3}.
        int index = 1;
        foreach (FashionShowDataFashionCollectionAssignment assignment in mInstance.FashionCollection[mCurrentCollectionIndex].Assignment)
        {
            // Matches on the enum member's name, so LevelDifficulty text must read exactly Easy,
            // Medium or Hard, case included.
            if (assignment.LevelDifficulty == mCurrentAssignmentType.ToString())
            {
                availableIndexes.Add(index);
            }
            index++;
        }

        if (availableIndexes.Count > 0)
        {
            // The integer overload of Random.Range excludes its maximum, so with two candidates
            // randIndex is 0 or 1, giving index 1 or 3 in the example above.
            int randIndex = UnityEngine.Random.Range(0, availableIndexes.Count);
            resultIndex = availableIndexes[randIndex];
            mCurrentAssignmentName = 
                mInstance.FashionCollection[mCurrentCollectionIndex].Assignment[resultIndex - 1].DisplayText;
        }        
        return resultIndex;
    }

    public string GetAssignmentDescription()
    {
        if(mCurrentCollectionIndex < 0 || mCurrentAssignmentIndex <= 0 )
            return null;
        else
            return mInstance.FashionCollection[mCurrentCollectionIndex].Assignment[mCurrentAssignmentIndex - 1].DisplayText;
    }

    /// <summary>
    /// Unlike GetAssignmentDescription, these getters do no checks: they need a selected collection
    /// and an assignment index of at least 1, or the array access throws.
    /// </summary>
    public float GetCurrentAssignmentOptimalScore()
    {
        return mInstance.FashionCollection[mCurrentCollectionIndex].Assignment[mCurrentAssignmentIndex - 1].OptimalScore;
    }
    public FashionShowDataFashionCollectionAssignmentCategory[] GetCurrentAssignmentCategories()
    {
        return mInstance.FashionCollection[mCurrentCollectionIndex].Assignment[mCurrentAssignmentIndex - 1].Category;
    }
    public FashionShowDataFashionCollectionAssignmentAttribute[] GetCurrentAssignmentAttributes()
    {
        return mInstance.FashionCollection[mCurrentCollectionIndex].Assignment[mCurrentAssignmentIndex - 1].Attribute;
    }

    public int GetCurrentCollectionLevelID()
    {
        return mInstance.FashionCollection[mCurrentCollectionIndex].CollectionLevelID;
    }

    /// <summary>
    /// Sets the collection index to 0, not -1, so the first collection counts as selected until a
    /// name is assigned.
    /// </summary>
    public void ResetStates()
    {
        ResetAssignmentData();
        mCurrentCollectionName = null;
        mCurrentCollectionIndex = 0;
    }
    public void ResetAssignmentData()
    {
        mCurrentAssignmentType = AssignmentType.None;
        mCurrentAssignmentIndex = 0;
    }
}
