/*
 * Describes one assignment in a collection: its difficulty label, prompt text, optimal score, and
 * the category and attribute entries with their points.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class FashionShowDataFashionCollectionAssignment
{

    private string levelDifficultyField;

    private string displayTextField;

    private int optimalScoreField;

    private FashionShowDataFashionCollectionAssignmentCategory[] categoryField;

    private FashionShowDataFashionCollectionAssignmentAttribute[] attributeField;

    /// <summary>
    /// Compared with the AssignmentType member name, so only exact Easy, Medium or Hard text lets
    /// LoadNextAssignment select this assignment.
    /// </summary>
    public string LevelDifficulty
    {
        get
        {
            return this.levelDifficultyField;
        }
        set
        {
            this.levelDifficultyField = value;
        }
    }

    public string DisplayText
    {
        get
        {
            return this.displayTextField;
        }
        set
        {
            this.displayTextField = value;
        }
    }

    /// <summary>
    /// Stored as an int; FashionShowData.GetCurrentAssignmentOptimalScore widens it to float.
    /// </summary>
    public int OptimalScore
    {
        get
        {
            return this.optimalScoreField;
        }
        set
        {
            this.optimalScoreField = value;
        }
    }

    /// <summary>
    /// Category and Attribute both serialize as repeated elements of those names directly inside
    /// the assignment element, with no wrapper element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Category")]
    public FashionShowDataFashionCollectionAssignmentCategory[] Category
    {
        get
        {
            return this.categoryField;
        }
        set
        {
            this.categoryField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Attribute")]
    public FashionShowDataFashionCollectionAssignmentAttribute[] Attribute
    {
        get
        {
            return this.attributeField;
        }
        set
        {
            this.attributeField = value;
        }
    }
}
