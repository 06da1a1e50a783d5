/*
 * Pairs an item name with a point value as one category entry of an assignment;
 * FashionShowData.GetCurrentAssignmentCategories returns these as an array.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class FashionShowDataFashionCollectionAssignmentCategory
{

    private string itemNameField;

    private int pointsField;

    public string ItemName
    {
        get
        {
            return this.itemNameField;
        }
        set
        {
            this.itemNameField = value;
        }
    }

    public int Points
    {
        get
        {
            return this.pointsField;
        }
        set
        {
            this.pointsField = value;
        }
    }
}
