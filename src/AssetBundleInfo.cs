/*
 * Describes an XML-serialized database entry for an asset bundle: references to other bundle
 * entries under Require and Support, the bundle's AssetInfo items, and a lookup across every
 * bundle entry in the database.
 */
using System.Xml.Serialization;

[XmlRootAttribute("AssetBundleInfo")]
public sealed class AssetBundleInfo : DatabaseEntry {
    [XmlArray("Require"), XmlArrayItem("AssetBundleInfo")]
    public DatabaseEntryRef<AssetBundleInfo>[] Require { get; set; }

    [XmlArray("Support"), XmlArrayItem("AssetBundleInfo")]
    public DatabaseEntryRef<AssetBundleInfo>[] Support { get; set; }

    [XmlArray("Assets"), XmlArrayItem("AssetInfo")]
    public AssetInfo[] Assets { get; set; }
    
	public static AssetBundleInfo FindAssetBundleByName(string name)
    {
        {
            // Get all AssetBoundleInfo from the database
            AssetBundleInfo[] allAssetBundles = Database.Instance.GetEntries<AssetBundleInfo>();

            // find the one that we want
            foreach (AssetBundleInfo assetBundle in allAssetBundles)
            {
                // Matches on the DatabaseID's string form, not a separate name field, so the first
                // match in enumeration order wins.
                if (assetBundle.DatabaseID.ToString() == name)
                {
                    return assetBundle;
                }
            }

            return null;
        }
	}
}
