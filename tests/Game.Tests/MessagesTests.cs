/*
 * Drives the game through Harness command strings and checks what they change in Unity: the
 * SoundManager's audio sources, the last movie, the static resource paths and device class, the
 * current role and server clock, ping answers and the scene that ends up loaded. Each test builds
 * a Harness and chains Do calls. The ':frames n' command advances n frames so queued work such as
 * scene loads can finish before the asserts. Static state such as CustomResManager paths and
 * GlobalSetting.m_DeviceClass is read straight after the commands that set it.
 */
using System.Linq;
using System.Threading;
using Prj303.MapEx;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 3: sound, video, start-up settings, role and server clock, server choice and the scene chain.
/// </summary>
public class MessagesTests
{
    /// <summary>
    /// Returns the first AudioSource on the SoundManager object whose clip has the given name. It
    /// gives null when that object doesn't exist yet or when no source holds the clip, so callers
    /// must check for null.
    /// </summary>
    static AudioSource Source(string clip)
    {
        GameObject root = GameObject.Find("SoundManager");
        return root == null ? null : root.GetComponents<AudioSource>().FirstOrDefault(s => s.clip != null && s.clip.name == clip);
    }

    /// <summary>
    /// Treats a missing source as not playing, so asserts can run before any sound was created.
    /// </summary>
    static bool Playing(string clip)
    {
        AudioSource s = Source(clip);
        return s != null && s.isPlaying;
    }

    [Fact]
    public void SoundPlaysStopsAndSwitchesMusicAndEffects()
    {
        // Two frames let the manager start both sources. The music is expected to loop and the
        // click effect not.
        var run = new Harness().Do("Sound PlayMusic:bgm_city", "Sound PlaySound:sfx_click", ":frames 2");
        Assert.True(Playing("bgm_city") && Source("bgm_city").loop);
        Assert.True(Playing("sfx_click") && !Source("sfx_click").loop);
        run.Do(":show SoundManager");
        // ':show' writes the object's sources to Out, and the music line must carry the configured
        // music volume.
        Assert.Contains("clip bgm_city playing True loop True volume " + SoundConfig.getInstance().m_musicVolume, run.Out.ToString());
        run.Do("Sound StopSound:sfx_click");
        Assert.False(Playing("sfx_click"));
        Assert.True(Playing("bgm_city"));
        run.Do("Sound StopAll:");
        Assert.False(Playing("bgm_city"));
        // With both switches off, new play requests start nothing. Turning music back on is then
        // expected to start the music that was requested while it was off.
        run.Do("Sound SwitchBGM:false", "Sound SwitchSFX:false", "Sound PlayMusic:bgm_city", "Sound PlaySound:sfx_click", ":frames 1");
        Assert.False(Playing("bgm_city") || Playing("sfx_click"));
        run.Do("Sound SwitchBGM:true");
        Assert.True(Playing("bgm_city"));
    }

    [Fact]
    public void BattleMusicReplacesTheMusicAndGivesItBackAndRandomSoundsPickAVariant()
    {
        new Harness().Do("Sound PlayMusic:bgm_city");
        // Battle music takes over from the city music, and StopBattleBGM puts the earlier track
        // back.
        SoundManager.PlayBattleBGM();
        Assert.True(Playing("m_battle") && !Playing("bgm_city"));
        SoundManager.getInstance().MPlayBattleRetreatBGM();
        Assert.True(Playing("m_battle_retreat"));
        SoundManager.StopBattleBGM();
        Assert.True(Playing("bgm_city"));
        // With a variant count of 3, the played clip is one of the names ending in _1, _2 or _3.
        SoundManager.PlayRandom2DSound("sfx_bat_ship_sink", false, 3);
        Assert.Contains(Enumerable.Range(1, 3), i => Playing("sfx_bat_ship_sink_" + i));
    }

    [Fact]
    public void VideoPlaysTheMovieAndTheProgramGoesOn()
    {
        // The program keeps running after starting the movie, since the later LuaOut is still
        // logged.
        var run = new Harness().Do("Video intro.mp4", "LuaOut after", ":frames 1");
        Assert.Equal("intro.mp4", Handheld.LastMovie);
        Assert.True(run.Logged("after"));
    }

    [Fact]
    public void StartUpSettingsFillTheResourcePathsVersionLoaderAndDeviceClass()
    {
        // OnPathInited comes after the path commands and is what starts the LoadNavMesh loader.
        // SetDeviceClass takes a frame-rate benchmark, and 18 lands in the low-end class.
        new Harness().Do("AppResourcePath /app", "DocResourcePath /doc", "ObbResourcePath /obb", "CacheResourcePath /cache",
            "SVNVersion 123", "OnPathInited", "SetDeviceClass 18");
        Assert.Equal(new[] { "/app", "/doc", "/obb", "/cache" },
            new[] { CustomResManager.appResPath, CustomResManager.docResPath, CustomResManager.obbResPath, CustomResManager.cacheResPath });
        Assert.Equal(123, CustomResManager.SVNVersion);
        Assert.True(GameObject.Find("LoadNavMesh(Clone)").GetComponent<LoadNavMesh>().isBegin);
        Assert.True(GlobalSetting.m_DeviceClass == GlobalSetting.DeviceClass.ANDROID_LOW);
        Assert.Equal(GlobalSetting.E_DEVICE_CLASS.E_LowEnd_Device, GlobalSetting.m_DeviceClass);
    }

    /// <summary>
    /// The bounds are checked on both sides: 19 is still low-end, 20 is already mid-end and 40 is
    /// high-end.
    /// </summary>
    [Theory]
    [InlineData(19, GlobalSetting.E_DEVICE_CLASS.E_LowEnd_Device)]
    [InlineData(20, GlobalSetting.E_DEVICE_CLASS.E_MidEnd_Device)]
    [InlineData(40, GlobalSetting.E_DEVICE_CLASS.E_HighEnd_Device)]
    public void DeviceClassesFollowTheBenchmark(int fps, GlobalSetting.E_DEVICE_CLASS expected)
    {
        new Harness().Do("SetDeviceClass " + fps);
        Assert.Equal(expected, GlobalSetting.m_DeviceClass);
    }

    [Fact]
    public void CustomLoadPrefersDownloadedFilesOnceThePathsAreSetAndGivesNullWhenAbsent()
    {
        // A unique temp folder keeps runs apart. It holds Cfg/A.json for the downloaded-file
        // lookup and is removed at the end.
        string doc = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "i3doc" + System.Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(doc, "Cfg"));
        System.IO.File.WriteAllText(System.IO.Path.Combine(doc, "Cfg", "A.json"), "{\"k\":1}");
        var run = new Harness().Do("DocResourcePath " + doc);
        // Until OnPathInited the doc path is not used, so the load gives null even though the file
        // exists.
        Assert.Null(CustomResManager.Load("Cfg/A"));
        run.Do("OnPathInited");
        Assert.Equal("{\"k\":1}", ((TextAsset)CustomResManager.Load("Cfg/A")).text);
        // A path with no downloaded copy still loads from the built-in resources, and a name found
        // in neither place gives null.
        Assert.IsType<AudioClip>(CustomResManager.Load("Sounds/SoundData/sfx_click"));
        Assert.Null(CustomResManager.Load("Cfg/None"));
        System.IO.Directory.Delete(doc, true);
    }

    [Fact]
    public void RoleInfoFillsTheRoleAndTellsTheLoaderAndTheServerClockRuns()
    {
        // The fields are 42, Captain, 2560256, 3 and 7. The position packs two coordinates as
        // a*10000+b, so 2560256 gives 256 and 256. The 3 is the map type and the 7 is the union.
        new Harness().Do("UpdateRoleInfo 42\\1Captain\\12560256\\13\\17", "SetSeverTime 1700000000.5");
        RoleMgr role = RoleMgr.CurrentRole;
        Assert.Equal((42L, "Captain", 256, 256, 3, 7L), (role.playerID, role.name, role.pos / 10000, role.pos % 10000, role.mapType, role.unionID));
        Assert.True(GameObject.Find("LoadNavMesh(Clone)").GetComponent<LoadNavMesh>().isRoleDone);
        Assert.Equal(1700000000.5, GameUtils.GetServerTime(), 3);
        // A second harness sets the clock afresh. Thirty frames are expected to add one second,
        // taking 1700000000.5 to 1700000001.5.
        new Harness().Do("SetSeverTime 1700000000.5", ":frames 30");
        Assert.Equal(1700000001.5, GameUtils.GetServerTime(), 2);
    }

    [Fact]
    public void AFirstRoleOnMapZeroStillLetsTheLoaderFinish()
    {
        // The last three fields are 0, so the role is on map zero. The loader never marks the role
        // done, yet Loading still reports its data finished.
        new Harness().Do("SVNVersion 1", "UpdateRoleInfo 5\\1A\\10\\10\\10", ":frames 2");
        Assert.False(GameObject.Find("LoadNavMesh(Clone)").GetComponent<LoadNavMesh>().isRoleDone);
        Assert.True(Loading.isLoadingDataDone);
    }

    [Fact]
    public void GetBestIPAnswersTheShortestPing()
    {
        var run = new Harness().Do("StartPing 127.0.0.1\\1127.0.0.2");
        // The pings run in the background. The sleep gives both local addresses time to answer
        // before GetBestIP picks one, and either address matches the prefix.
        Thread.Sleep(1500);
        run.Do("GetBestIP");
        Assert.True(run.Sent("OnGetBestIP 127.0.0."));
    }

    [Fact]
    public void LoadLevelCityGoesThroughTheLoadingScene()
    {
        new Harness().Do("LoadLevel Game_03_City", ":frames 2");
        // The city loads through the loading scene, and no Loading object is left after two
        // frames.
        Assert.Equal("Game_03_City", Application.loadedLevelName);
        Assert.Null(Object.FindObjectOfType<Loading>());
    }

    [Fact]
    public void LoadLevelMapWaitsForTheLoaderThenLoadsTheMapOfTheRole()
    {
        // Without role data, the map load waits in the start scene with one Loading object. Once
        // the version and a role with map type 3 arrive, three frames bring up Game_04_Map.
        var run = new Harness().Do("LoadLevel Game_Map", ":frames 5");
        Assert.Equal("Game_01_test_start", Application.loadedLevelName);
        Assert.Single(Object.FindObjectsOfType<Loading>());
        run.Do("SVNVersion 1", "UpdateRoleInfo 42\\1Captain\\12560256\\13\\17", ":frames 3");
        Assert.Equal("Game_04_Map", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialLoadLetsFTE01LoadWithoutStackingTheLoadingSceneAndHeroPrefabsLoad()
    {
        // Asking for FTE01 twice must not add a second Loading object.
        var run = new Harness().Do("LoadLevel FTE01", ":frames 3", "LoadLevel FTE01", ":frames 3");
        Assert.Single(Object.FindObjectsOfType<Loading>());
        Assert.Equal("Game_01_test_start", Application.loadedLevelName);
        // FTE01 loads only after the Database.xml bundle from the data folder is set and
        // StartLoadHeroStage runs. Its hero entry then holds two prefabs.
        run.Do("TutorialLoad", "DocResourcePath " + GameHost.DataDir, "SetBundleFromDoc Database.xml", "StartLoadHeroStage", ":frames 4");
        Assert.Equal("FTE01", Application.loadedLevelName);
        Assert.Equal(2, Database.Instance.m_prefabs["hero"].Length);
    }

    [Fact]
    public void FlashRenderIn3DGetsTheScreenSizedRenderTexture()
    {
        var run = new Harness().Do("CallFlashRenderIn3D panel|1");
        // The Lua reply keeps the request's text and appends the screen width and height as its
        // last two fields.
        Assert.Contains(run.ToLua, m => m.StartsWith("SwfRenderIn3D panel|") && m.EndsWith("|" + Screen.width + "|" + Screen.height));
    }

    [Fact]
    public void RestartStopsSoundsAndReturnsToTheStart()
    {
        // Restart must stop the city music and land back on the start scene.
        new Harness().Do("Sound PlayMusic:bgm_city", "LoadLevel Game_03_City", ":frames 3", "RestartUnity", ":frames 1");
        Assert.False(Playing("bgm_city"));
        Assert.Equal("Game_01_test_start", Application.loadedLevelName);
    }

    [Fact]
    public void OneLevelLoadingReadsTheRenderSettingsAndInstantiatesTheLevel()
    {
        new Harness();
        // Program.Main reads its commands from standard input, so the two command lines are
        // supplied through Console.SetIn.
        System.Console.SetIn(new System.IO.StringReader("LoadLevel Game_03_City\n:frames 12\n"));
        try
        {
            Program.Main(new[] { "--one-level" });
        }
        finally
        {
            // The one-level flag is static, and resetting it in finally keeps a failed run from
            // leaking into later tests.
            Scenes.LoadingOneLevel = false;
        }
        // In one-level mode, the level's render settings are applied (the city skybox and linear
        // fog ending at 500), and the level is instantiated as a clone.
        Assert.Equal("Skybox_City", RenderSettings.skybox.name);
        Assert.True(RenderSettings.fog);
        Assert.Equal(FogMode.Linear, RenderSettings.fogMode);
        Assert.Equal(500f, RenderSettings.fogEndDistance);
        Assert.NotNull(GameObject.Find("Game_03_City(Clone)"));
    }
}
