/*
 * Stores a three-component float offset (X, Y, Z) as serializable data; each component starts at
 * 0, and the properties only read and write their backing fields.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class AvatarDataPartOffset
{

    private float xField;

    private float yField;

    private float zField;

    /// <summary>
    /// Required by serializers that build the object before setting X, Y and Z.
    /// </summary>
    public AvatarDataPartOffset()
    {
    }


    public float X
    {
        get
        {
            return this.xField;
        }
        set
        {
            this.xField = value;
        }
    }

    public float Y
    {
        get
        {
            return this.yField;
        }
        set
        {
            this.yField = value;
        }
    }

    public float Z
    {
        get
        {
            return this.zField;
        }
        set
        {
            this.zField = value;
        }
    }
}
