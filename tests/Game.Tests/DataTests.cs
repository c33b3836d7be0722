/*
 * Drives the data layer through Harness and checks what comes back. It covers the XML asset
 * database read from documents-folder files, DatabaseEntryFactory, a binary world map round trip
 * through a TextAsset, ResourceMgr's per-scene cache of bundle objects, and camera settings read
 * from CameraSetting.xml. Each test starts from a new Harness, because its constructor resets
 * every project static. Files are written to a fresh temporary folder, which is handed to the game
 * with the DocResourcePath command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 4: the XML asset database, the binary world map, the asset-bundle object cache and the camera settings.
/// </summary>
public class DataTests
{
    /// <summary>
    /// Boots a new Harness and feeds it the given command lines in order.
    /// </summary>
    static Harness Run(params string[] lines)
    {
        return new Harness().Do(lines);
    }

    /// <summary>
    /// Files come as alternating name and content pairs; a trailing name with no content is skipped
    /// because the loop needs i + 1 in range.
    /// </summary>
    static string TempDir(params string[] files)
    {
        // The "N" format gives a GUID with no dashes, so every call gets its own folder.
        string dir = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        for (int i = 0; i + 1 < files.Length; i += 2)
            File.WriteAllText(Path.Combine(dir, files[i]), files[i + 1]);
        return dir;
    }

    /// <summary>
    /// Two bundles: base, and hero, which requires base, supports fx (defined in no file) and holds
    /// one asset; the Nope element matches no entry type.
    /// </summary>
    const string Base = "<Database><AssetBundleInfo><DatabaseID>base</DatabaseID></AssetBundleInfo>"
        + "<AssetBundleInfo><DatabaseID>hero</DatabaseID><Require><AssetBundleInfo>base</AssetBundleInfo></Require>"
        + "<Support><AssetBundleInfo>fx</AssetBundleInfo></Support>"
        + "<Assets><AssetInfo><DatabaseID>h1</DatabaseID><Path>_GameObject/LoadNavMesh</Path></AssetInfo></Assets></AssetBundleInfo>"
        + "<Nope/></Database>";

    [Fact]
    public void DlcFilesFillTheDatabase()
    {
        // dlc.xml declares base a second time; the asserts below still find a single base that
        // hero's Require resolves to.
        string dir = TempDir("base.xml", Base, "dlc.xml", "<Database><AssetBundleInfo><DatabaseID>base</DatabaseID><Assets/></AssetBundleInfo></Database>");
        // SetBundleFromDoc takes several file names joined by the \\1 separator.
        var run = Run("DocResourcePath " + dir, "SetBundleFromDoc base.xml\\1dlc.xml");
        AssetBundleInfo hero = AssetBundleInfo.FindAssetBundleByName("hero");
        // Require links are resolved by ID to the loaded bundle object itself, so Entry is the
        // very instance the lookup returns.
        Assert.Same(AssetBundleInfo.FindAssetBundleByName("base"), hero.Require[0].Entry);
        Assert.Empty(AssetBundleInfo.FindAssetBundleByName("base").Assets);
        Assert.Equal("fx", hero.Support[0].ID);
        // An ID with no matching bundle keeps its text while Entry stays null, and loading goes
        // on.
        Assert.Null(hero.Support[0].Entry);
        Assert.Equal("_GameObject/LoadNavMesh", hero.Assets[0].Path);
        Assert.Null(AssetBundleInfo.FindAssetBundleByName("none"));
        // An unknown element only produces a log line.
        Assert.True(run.Logged("Unknown Database Entry type: Nope"));
    }

    [Fact]
    public void FactoryReadsAnAssetAndGivesNullForNoName()
    {
        Run();
        // The element name selects the entry type, and its child elements fill the fields.
        var asset = (AssetInfo)DatabaseEntryFactory.Create("AssetInfo", XmlReader.Create(new StringReader("<AssetInfo><DatabaseID>a</DatabaseID><Path>p/q</Path></AssetInfo>")));
        Assert.Equal("a", asset.DatabaseID);
        Assert.Equal("p/q", asset.Path);
        // A null type name gives null.
        Assert.Null(DatabaseEntryFactory.Create(null, null));
    }

    /// <summary>
    /// One record of each kind, including a negative key and nine transform fields on the reff
    /// entry, so the round trip checks both sign and field order.
    /// </summary>
    static SWorldMapData Map()
    {
        SWorldMapData map = new SWorldMapData();
        map.metaData = new SMetaData { v = 3, scene = "Worldmap01", mapType = 1, w = 1024, h = 512 };
        map.mapData = new List<SMapData> { new SMapData { landType = 2, key = 70001 }, new SMapData { landType = 0, key = -5 } };
        map.terrain = new STerrain
        {
            pref = new List<string> { "Island_A", "Reef_B" },
            island = new List<SIsland> { new SIsland { i = 1, x = 10, y = 20, s = 3 } },
            reff = new List<SReff> { new SReff { i = 2, x = 1, y = 2, z = 3, rx = 4, ry = 5, rz = 6, sx = 7, sy = 8, sz = 9 } },
        };
        return map;
    }

    [Fact]
    public void WorldMapWrittenThenReadFromATextAssetComesBackWhole()
    {
        new Harness();
        MemoryStream ms = new MemoryStream();
        Map().Write(new BinaryWriter(ms));
        // Resources.Load reads from EngineHost.ResourceDir, so the bytes are saved there as
        // map.bytes and loaded by the name without its extension.
        EngineHost.ResourceDir = TempDir();
        File.WriteAllBytes(Path.Combine(EngineHost.ResourceDir, "map.bytes"), ms.ToArray());
        SWorldMapData read = new MapData().ReadData(Resources.Load<TextAsset>("map"));
        SWorldMapData want = Map();
        Assert.Equal(want.metaData, read.metaData);
        Assert.Equal(want.mapData, read.mapData);
        Assert.Equal(want.terrain.pref, read.terrain.pref);
        Assert.Equal(want.terrain.island, read.terrain.island);
        Assert.Equal(want.terrain.reff, read.terrain.reff);
        // Dropping only the last byte leaves the final record incomplete; Read must throw
        // EndOfStreamException rather than return a partial map.
        byte[] shortFile = new byte[ms.Length - 1];
        Array.Copy(ms.ToArray(), shortFile, shortFile.Length);
        Assert.Throws<EndOfStreamException>(() => new SWorldMapData().Read(new BinaryReader(new MemoryStream(shortFile))));
    }

    [Fact]
    public void CachedBundleObjectsAreCopiedUntilLoadLevelReleasesThem()
    {
        var run = new Harness();
        ResourceMgr mgr = ResourceMgr.GetInstance();
        // CacheObjs is a coroutine, so it runs on the scene's LoadNavMesh component and advances
        // with the frames below; Missing is not in the bundle.
        UnityEngine.Object.FindObjectOfType<LoadNavMesh>().StartCoroutine(mgr.CacheObjs("battle.assetbundle", new List<string> { "Boat", "Missing" }));
        run.Do(":frames 3");
        // The cached prefab is cloned, so Unity appends (Clone) to its name.
        GameObject boat = mgr.InstantiateObj("Boat");
        Assert.Equal("Boat(Clone)", boat.name);
        // A name missing from the bundle is logged as damaged when caching and again as null when
        // used.
        Assert.True(run.Logged("ResourceMgr:Damaged assetbundle - Missing"));
        Assert.Null(mgr.InstantiateObj("Missing"));
        Assert.True(run.Logged("ResourceMgr:Assetbundle - Missing is null!!!"));
        // A name that was never requested is refused with a hint to cache it in the loading scene.
        Assert.Null(mgr.InstantiateObj("Explosion"));
        Assert.True(run.Logged("ResourceMgr:You need to cache it in loading scene - Explosion"));
        // After a level load, the old clone is gone and Boat counts as uncached again.
        run.Do("LoadLevel Game_03_City", ":frames 1");
        // Unity's overloaded == treats a destroyed object as null even though the C# reference is
        // still set, so Assert.Null would not see it.
        Assert.True(boat == null);
        Assert.Null(mgr.InstantiateObj("Boat"));
        Assert.True(run.Logged("ResourceMgr:You need to cache it in loading scene - Boat"));
        UnityEngine.Object.FindObjectOfType<LoadNavMesh>().StartCoroutine(mgr.CacheBattleAssetbundle("battle.assetbundle"));
        run.Do(":frames 3");
        // The bundle is registered in Caching under PathURL plus its name, at version 0.
        Assert.True(Caching.IsVersionCached(ResourceMgr.PathURL + "battle.assetbundle", 0));
    }

    [Fact]
    public void CameraSettingsAreReadFromTheDocumentsFolderOnAwake()
    {
        // Each x element gives a field name, a type and a value.
        string dir = TempDir("CameraSetting.xml", "<Config><x name=\"speedHori\" type=\"float\" value=\"2.5\"/><x name=\"horizonFactor\" type=\"float\" value=\"7\"/></Config>");
        // Game_Map is reached after version and role info are set; the camera group's Awake then
        // reads the settings file.
        var run = new Harness().Do("DocResourcePath " + dir, "SVNVersion 1", "UpdateRoleInfo 42\\1Captain\\12560512\\10\\17", "LoadLevel Game_Map", ":frames 5");
        GameObject group = GameObject.Find("CameraGroup");
        Assert.Equal(7f, group.GetComponent<CameraControlWorld>().horizonFactor);
        Assert.True(run.Logged("Read file: " + dir + "/CameraSetting.xml"));
        CameraCitySetting setting = group.GetComponent<CameraCitySetting>();
        // The test expects a later call to keep the changed 9 rather than reread 2.5 from the
        // file.
        setting.speedHori = 9;
        setting.LoadCameraOtherSetting();
        Assert.Equal(9f, setting.speedHori);
    }

    [Fact]
    public void CameraSettingsKeepInspectorValuesWithoutAFileAndWidenAnInt()
    {
        // The folder is empty, so no settings file exists.
        new Harness().Do("DocResourcePath " + TempDir());
        CameraCitySetting setting = new GameObject("CameraSetting").AddComponent<CameraCitySetting>();
        // Without a file, the component keeps its default of 0.
        Assert.Equal(0f, setting.speedHori);
        // speedHori is given as an int and must widen to 2f; the bool entry aimed at a float field
        // must leave speedVert at 0.
        File.WriteAllText(CustomResManager.docResPath + "/CameraSetting.xml", "<Config><x name=\"speedHori\" type=\"int\" value=\"2\"/><x name=\"speedVert\" type=\"bool\" value=\"1\"/><x name=\"horizonFactor\" type=\"float\" value=\"2.5\"/></Config>");
        // German culture uses a comma as the decimal separator, so an exact 2.5 shows the value is
        // parsed independently of culture.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { setting.LoadCameraOtherSetting(); }
        finally { System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture; }
        Assert.Equal(2f, setting.speedHori);
        Assert.Equal(0f, setting.speedVert);
        Assert.Equal(2.5f, setting.horizonFactor);
    }
}
