/*
 * Holds two serializable strings, PartTypes and PartNames, each a single string value that the
 * properties read and write directly without any parsing.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class HouseDataPart
{

    private string partTypesField;

    private string partNamesField;

    public string PartTypes
    {
        get
        {
            return this.partTypesField;
        }
        set
        {
            this.partTypesField = value;
        }
    }

    public string PartNames
    {
        get
        {
            return this.partNamesField;
        }
        set
        {
            this.partNamesField = value;
        }
    }
}
