/*
 * Database entry holding one asset's Path, serialized as an XML element.
 */
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("AssetInfo")]
public sealed class AssetInfo : DatabaseEntry {
    [XmlElement]
    public string Path { get; set; }
}
