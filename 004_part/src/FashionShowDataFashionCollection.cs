/*
 * Describes one fashion collection: its display name, level and store IDs, a members-only flag,
 * and its assignments.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class FashionShowDataFashionCollection
{

    private string collectionDisplayNameField;

    private int collectionLevelIDField;

    private int storeIDField;

    private bool membersOnlyField;

    private FashionShowDataFashionCollectionAssignment[] assignmentField;

    /// <summary>
    /// FashionShowData finds collections by exact, case-sensitive equality on this name and takes
    /// the first match, so a duplicate name hides any later collection.
    /// </summary>
    public string CollectionDisplayName
    {
        get
        {
            return this.collectionDisplayNameField;
        }
        set
        {
            this.collectionDisplayNameField = value;
        }
    }

    public int CollectionLevelID
    {
        get
        {
            return this.collectionLevelIDField;
        }
        set
        {
            this.collectionLevelIDField = value;
        }
    }

    /// <summary>
    /// Returned by FashionShowData.GetStoreID, which reports 0 when no name matches.
    /// </summary>
    public int StoreID
    {
        get
        {
            return this.storeIDField;
        }
        set
        {
            this.storeIDField = value;
        }
    }

    public bool MembersOnly
    {
        get
        {
            return this.membersOnlyField;
        }
        set
        {
            this.membersOnlyField = value;
        }
    }

    /// <summary>
    /// Serialized as repeated Assignment elements with no wrapper; array order defines the 1-based
    /// assignment index FashionShowData uses.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Assignment")]
    public FashionShowDataFashionCollectionAssignment[] Assignment
    {
        get
        {
            return this.assignmentField;
        }
        set
        {
            this.assignmentField = value;
        }
    }
}
