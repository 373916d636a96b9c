// Stand-in for the TinyXmlReader plug-in (not here): a flat <root><key>value</key>...</root> document to and from a dictionary, via System.Xml.
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class TinyXmlReader
{
    public static Dictionary<string, string> DictionaryFromXMLString(string xml)
    {
        var d = new Dictionary<string, string>();
        if (string.IsNullOrWhiteSpace(xml)) return d;
        var doc = new XmlDocument();
        try { doc.LoadXml(xml); }
        catch (XmlException e) { Debug.LogWarning("TinyXmlReader: not valid XML (" + e.Message + ")"); return d; }
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            if (node.NodeType == XmlNodeType.Element) d[XmlConvert.DecodeName(node.Name)] = node.InnerText;
        return d;
    }

    public static string DictionaryToXMLString(Dictionary<string, string> dict, string root)
    {
        var doc = new XmlDocument();
        XmlElement top = doc.CreateElement(XmlConvert.EncodeLocalName(root));
        doc.AppendChild(top);
        foreach (var kv in dict)
        {
            XmlElement e = doc.CreateElement(XmlConvert.EncodeLocalName(kv.Key));
            e.InnerText = kv.Value ?? string.Empty;
            top.AppendChild(e);
        }
        return doc.OuterXml;
    }
}
