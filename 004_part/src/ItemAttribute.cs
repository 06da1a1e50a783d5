/*
 * Describes one item attribute by numeric ID and name, plus an optional type ID and a type name,
 * as serializable data.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;


[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemAttribute
{

    private int attributeID;

    private string attributeName;

    /// <summary>
    /// Nullable so a missing type ID stays null instead of reading as 0.
    /// </summary>
    private int? attributeTypeID;

    private string attributeTypeName;

    /// <summary>
    /// The public name is AttributeId while the field is attributeID; serializers that work through
    /// properties, such as XmlSerializer, use the property spelling.
    /// </summary>
    public int AttributeId
    {
        get
        {
            return this.attributeID;
        }
        set
        {
            this.attributeID = value;
        }
    }

    public string AttributeName
    {
        get
        {
            return this.attributeName;
        }
        set
        {
            this.attributeName = value;
        }
    }

    public int? AttributeTypeId
    {
        get
        {
            return this.attributeTypeID;
        }
        set
        {
            this.attributeTypeID = value;
        }
    }

    public string AttributeTypeName
    {
        get
        {
            return this.attributeTypeName;
        }
        set
        {
            this.attributeTypeName = value;
        }
    }
}
