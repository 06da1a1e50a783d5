/*
 * Holds one avatar part: a part type string, a set of offsets, and lists of geometry and texture
 * names, as plain serializable data with no behaviour of its own.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class AvatarDataPart
{

    private string partTypeField;

    private AvatarDataPartOffset[] offsetsField;

    private string[] geometriesField;

    private string[] texturesField;


    /// <summary>
    /// Leaves every field null; serializers such as XmlSerializer need a public parameterless
    /// constructor to create the object before filling its properties.
    /// </summary>
    public AvatarDataPart()
    {
    }

    /// <summary>
    /// Seeds Geometries and Textures with one "__EMPTY__" entry each so neither array is null,
    /// while Offsets stays null.
    /// </summary>
    public AvatarDataPart(string inPartType)
    {
        Geometries = new string[] { "__EMPTY__" };
        Textures = new string[] { "__EMPTY__" };
        PartType = inPartType;
    }
    public string PartType
    {
        get
        {
            return this.partTypeField;
        }
        set
        {
            this.partTypeField = value;
        }
    }

    public AvatarDataPartOffset[] Offsets
    {
        get
        {
            return this.offsetsField;
        }
        set
        {
            this.offsetsField = value;
        }
    }

    public string[] Geometries
    {
        get
        {
            return this.geometriesField;
        }
        set
        {
            this.geometriesField = value;
        }
    }

    public string[] Textures
    {
        get
        {
            return this.texturesField;
        }
        set
        {
            this.texturesField = value;
        }
    }
}
