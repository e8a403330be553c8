/*
 * Gives an XmlInfo record three integer grid values, row, col and type, read from attributes of
 * its XML node after the base class has parsed that node.
 */
using UnityEngine;
using System.Xml;

public class ItemInfo : XmlInfo
{
    private int _row = 0;
    private int _col = 0;
    private int _type = 0;



    public int row
    {
        get
        {
            return _row;
        }
    }
    public int col
    {
        get
        {
            return _col;
        }
    }
    public int type
    {
        get
        {
            return _type;
        }
    }

    public ItemInfo() : base()
    {
    }
    public ItemInfo(string assetName) : base(assetName)
    {
    }
    public ItemInfo(XmlDocument xml) : base(xml)
    {
    }

    /// <summary>
    /// The base parse runs first; each attribute is then looked up by name, and ParseInt turns the
    /// found node into an int.
    /// </summary>
    public override void Parse(XmlNode xml)
    {
        base.Parse(xml);

        _row = ParseInt(xml.Attributes.GetNamedItem("row"));
        _col = ParseInt(xml.Attributes.GetNamedItem("col"));
        _type = ParseInt(xml.Attributes.GetNamedItem("type"));
    }
}
