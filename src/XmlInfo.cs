using System.Xml;
using UnityEngine;

/// <summary>
/// Base of the XML-described infos: it loads a document (given, or a named TextAsset) and parses its
/// root through Parse.
/// </summary>
public class XmlInfo
{
	public XmlInfo()
	{
	}

	public XmlInfo(string assetName)
	{
		TextAsset asset = Resources.Load<TextAsset>(assetName);
		if (asset != null)
		{
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(asset.text);
			Parse(xml.DocumentElement);
		}
	}

	public XmlInfo(XmlDocument xml)
	{
		Parse(xml.DocumentElement);
	}

	public virtual void Parse(XmlNode xml)
	{
	}

	/// <summary>
	/// The attribute's integer value; a missing attribute or one that is not a number gives 0.
	/// </summary>
	protected int ParseInt(XmlNode attr)
	{
		int value;
		if (attr == null || !int.TryParse(attr.Value, out value))
		{
			return 0;
		}
		return value;
	}
}
