/*
 * Exercises the city scene through a Harness: City sets the building-effect, building-flag and
 * hero-rotation consts, loads Game_03_City, runs two frames and then applies the test's own lines.
 * Lines starting with ":call" name an object, a script, a method and its arguments; the tests then
 * check objects found by name, CSBuildingMgr.buildingList, the camera group and what reached Lua
 * or the output. One test uses the world map instead, for the hero icon.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 9: the city's buildings, camera, camera freeze, hero stage and hero icon.
/// </summary>
public class CityTests
{
    static Harness City(params string[] lines)
    {
        // The consts are set before LoadLevel.
        var run = new Harness().Do("SetConst SA_BuildingEffect\\1StartUp\\11", "SetConst SA_BuildingEffect\\1UpGrade\\12",
            "SetConst SA_BuildingEffect\\1EndUp\\13", "SetConst SA_BuildingEffect\\1StartBuild\\14", "SetConst SA_BuildingEffect\\1Build\\15", "SetConst SA_BuildingEffect\\1EndBuild\\16", "SetConst SA_BuildingFlag\\1Locked\\11", "SetConst SA_BuildingFlag\\1RepairIcon\\12",
            "SetConst SA_BuildingFlag\\1CanUp\\14", "SetConst SA_HeroRotaDirection\\1ShowHeroRota\\11", "SetConst SA_HeroRotaDirection\\1HideHeroRota\\12");
        return run.Do("LoadLevel Game_03_City", ":frames 2").Do(lines);
    }

    static Transform Find(string path)
    {
        // A missing object makes .transform throw on the null result, so the test fails there
        // instead of carrying on with null.
        return GameObject.Find(path).transform;
    }

    [Fact]
    public void AddBuildingPlacesTheModelOnItsSlotAndRemoveTakesItAway()
    {
        // Building 12003 in slot 3 gives a Building12 model under Point3, listed under key 12, and
        // hides the slot's address marker.
        var run = City(":call CityBuildingBase CityBuildingBase AddBuilding 3 12003", ":frames 1");
        Transform model = Find("Point3").Find("Building12(Clone)");
        Assert.NotNull(model);
        Assert.Contains(model.gameObject, CSBuildingMgr.buildingList[12]);
        Assert.False(Find("Point3").Find("BuildingPoint/Address").gameObject.activeSelf);
        // Flag 4 is CanUp by the consts above; with level 0 it adds the Unlocked marker and the
        // building icon.
        run.Do(":call CityBuildingBase CityBuildingBase SetBuildingFlag true 3 12003 4 0", ":frames 1");
        Assert.NotNull(model.Find("Building_Lv_Point/Unlocked(Clone)"));
        Assert.NotNull(model.Find("Info/BuildingInfo/buildingIcon"));
        // Level 5 adds the Number5 marker.
        run.Do(":call CityBuildingBase CityBuildingBase SetBuildingFlag true 3 12003 0 5", ":frames 1");
        Assert.NotNull(model.Find("Building_Lv_Point/Number5(Clone)"));
        // With the level point removed, flag 2 (RepairIcon) still finds or makes the building
        // icon.
        Object.DestroyImmediate(model.Find("Building_Lv_Point").gameObject);
        run.Do(":call CityBuildingBase CityBuildingBase SetBuildingFlag true 3 12003 2 5", ":frames 1");
        Assert.NotNull(model.Find("Info/BuildingInfo/buildingIcon"));
        // Removal takes the model out of the scene and the list and shows the address marker
        // again.
        run.Do(":call CityBuildingBase CityBuildingBase RemoveBuilding 3 12003", ":frames 1");
        Assert.Null(Find("Point3").Find("Building12(Clone)"));
        Assert.Empty(CSBuildingMgr.buildingList[12]);
        Assert.True(Find("Point3").Find("BuildingPoint/Address").gameObject.activeSelf);
        run.Do(":call CityBuildingBase CityBuildingBase GetBuildingBySlot 3");
        Assert.Contains("GetBuildingBySlot returned Point3", run.Out.ToString());
    }

    [Fact]
    public void EffectPlaysStartThenLoopsAndItsEndDestroysIt()
    {
        // Effect 1 is StartUp, which starts the particles.
        var run = City(":call CityBuildingBase CityBuildingBase PlayEffect 3 12003 1", ":frames 1");
        GameObject effect = Find("Point3").Find("BuildingUpgradeAnim").gameObject;
        Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
        run.Do(":call CityBuildingBase CityBuildingBase PlayBuildingAnim 3 1", ":frames 40");
        Assert.True(effect.GetComponentInChildren<Animation>().IsPlaying("Idle"));
        // Building anim 3 ends the effect; the local still holds its reference after destruction,
        // so == is used instead of Assert.Null.
        run.Do(":call CityBuildingBase CityBuildingBase PlayBuildingAnim 3 3", ":frames 40");
        Assert.True(effect == null);
        // Effect 6 (EndBuild) is still there after 80 frames and gone 20 frames later.
        run.Do(":call CityBuildingBase CityBuildingBase PlayEffect 3 12003 6", ":frames 80");
        Assert.NotNull(Find("Point3").Find("BuildingUpgradeAnim"));
        run.Do(":frames 20");
        Assert.Null(Find("Point3").Find("BuildingUpgradeAnim"));
        // An UpGrade effect removed in the same frame as it starts leaves nothing behind.
        run.Do(":call CityBuildingBase CityBuildingBase PlayEffect 3 12003 2", ":call CityBuildingBase CityBuildingBase RemoveEffect 3 12003", ":frames 1");
        Assert.Null(Find("Point3").Find("BuildingUpgradeAnim"));
    }

    [Fact]
    public void BuildingMessagesReachTheLuaTableAndStartAnimationTheModels()
    {
        // These lines go to the Lua building manager, as the three Sent checks show; the
        // AddBuilding gives a type 12 model on Point2.
        var run = City("Building up\\13", "SelectBuildingBySlot 3", "CameraReturn", ":call CityBuildingBase CityBuildingBase AddBuilding 2 12001");
        Assert.True(run.Sent("CSBuildingMgr.HandleLuaMessage"));
        Assert.True(run.Sent("CSBuildingMgr.SelectBuildingBySlot"));
        Assert.True(run.Sent("CSBuildingMgr.CameraReturn"));
        Animation anim = Find("Point2").Find("Building12(Clone)").GetComponent<Animation>();
        Assert.False(anim.isPlaying);
        // The animation of type 12 models starts on true and stops on false.
        run.Do("StartAnimation true\\112");
        Assert.True(anim.isPlaying);
        run.Do("StartAnimation false\\112");
        Assert.False(anim.isPlaying);
    }

    [Fact]
    public void SelectingABuildingTurnsTheCameraAndReportsTheSlot()
    {
        var run = City();
        Quaternion before = Find("CameraGroup").rotation;
        // Selecting Point4 turns the camera group within 12 frames and reports slot 4.
        run.Do(":call CameraGroup NewCameraControlTest SelectBuildingByObj @Point4", ":frames 12");
        Assert.True(run.Sent("FocusOnBuilding 4\u0001"));
        Assert.NotEqual(before, Find("CameraGroup").rotation);
        before = Find("CameraGroup").rotation;
        // With Point1 moved to the origin the selection is still reported but the group's rotation
        // stays the same.
        Find("Point1").position = Vector3.zero;
        run.Do(":call CameraGroup NewCameraControlTest SelectBuildingByObj @Point1", ":frames 1");
        Assert.True(run.Sent("FocusOnBuilding 1\u0001"));
        Assert.Equal(before, Find("CameraGroup").rotation);
        // Sun is not a building slot; selecting it must not raise ArgumentOutOfRangeException.
        run.Do(":call CameraGroup NewCameraControlTest SelectBuildingByObj @Sun", ":frames 12");
        Assert.False(run.Logged("ArgumentOutOfRangeException"));
    }

    [Fact]
    public void TouchesOrbitTiltZoomSwitchCityAndSelect()
    {
        // SetWaterLight hands the Water object to the control; the horizontal drag changes the
        // yaw.
        var run = City(":call CameraGroup NewCameraControlTest SetWaterLight @Water", ":drag 400 300 700 300");
        Transform group = Find("CameraGroup");
        float yaw = group.eulerAngles.y;
        Assert.NotEqual(0f, yaw);
        Material water = GameObject.Find("Water").GetComponent<Renderer>().sharedMaterial;
        Vector4 light = water.GetVector("_SpecularDir");
        // 20 more frames keep the yaw rising after the drag, and the water's specular direction
        // changes too.
        run.Do(":frames 20");
        Assert.True(group.eulerAngles.y > yaw);
        Assert.NotEqual(light, water.GetVector("_SpecularDir"));
        // A vertical drag leaves the pitch at 48 degrees.
        run.Do(":drag 400 300 400 600");
        Assert.Equal(48f, group.eulerAngles.x, 3);
        // A small pinch zooms the field of view into 20 to 39 without switching city; a large
        // pinch-in ends at 46 and sends SwitchCity.
        run.Do(":pinch 640 360 100 300");
        Assert.InRange(Camera.main.fieldOfView, 20f, 39f);
        Assert.False(run.Sent("CSBuildingMgr.SwitchCity"));
        run.Do(":pinch 640 360 400 50");
        Assert.Equal(46f, Camera.main.fieldOfView);
        Assert.True(run.Sent("CSBuildingMgr.SwitchCity"));
        // A fresh city; a tap on Point4's screen position selects it like SelectBuildingByObj.
        run = City();
        Vector3 p = Camera.main.WorldToScreenPoint(Find("Point4").position);
        run.Do(":touch " + p.x + " " + p.y, ":release", ":frames 12");
        Assert.True(run.Sent("FocusOnBuilding 4\u0001"));
    }

    [Fact]
    public void SwitchCameraKeepsEachViewsPose()
    {
        var run = City();
        Camera cam = Camera.main;
        Vector3 inside = cam.transform.localPosition;
        // View 1 sets field of view 30 at local (0, 20, -20); view 0 brings back 40 and the
        // earlier local position.
        run.Do(":call CameraGroup NewCameraControlTest SwitchCamera 1");
        Assert.Equal(30f, cam.fieldOfView);
        Assert.Equal(new Vector3(0, 20, -20), cam.transform.localPosition);
        run.Do(":call CameraGroup NewCameraControlTest SwitchCamera 0");
        Assert.Equal(40f, cam.fieldOfView);
        Assert.Equal(inside, cam.transform.localPosition);
    }

    [Fact]
    public void FreezeRendersOnceIntoTheBackgroundAndThawRestores()
    {
        // Freezing turns on the Background Camera, turns off the main camera and fills the
        // Background Image.
        var run = City("DisableUnityCamera");
        GameObject bg = Find("CameraGroup").Find("Background Camera").gameObject;
        Assert.True(bg.activeSelf);
        Assert.False(Find("CameraGroup/Main Camera").GetComponent<Camera>().enabled);
        Assert.NotNull(GameObject.Find("Background Image").GetComponent<GUITexture>().texture);
        run.Do("EnableUnityCamera");
        Assert.False(bg.activeSelf);
        Assert.True(Find("CameraGroup/Main Camera").GetComponent<Camera>().enabled);
        Texture still = GameObject.Find("Background Image").GetComponent<GUITexture>().texture;
        // After a second freeze and thaw the still from the first one has been destroyed.
        run.Do("DisableUnityCamera", ":frames 1", "EnableUnityCamera");
        Assert.True(still == null);
        // Held in a local so it can still be checked while inactive.
        GameObject group = GameObject.Find("CameraGroup");
        run.Do("ShowUIBackground");
        Assert.False(group.activeSelf);
        run.Do("HideUIBackground");
        Assert.True(group.activeSelf);
    }

    [Fact]
    public void CityCameraAnimationSendsItsMidAndEnd()
    {
        // 50 frames in, the city camera animation is running and its mid message is sent; 60 more
        // frames end it.
        var run = City("PlayCityCamera", ":frames 50");
        Assert.True(CityCamera.m_isInFteAni);
        Assert.True(run.Sent("FTECityCameraAniMid"));
        run.Do(":frames 60");
        Assert.True(run.Sent("FTECityCameraAniEnd"));
        Assert.False(CityCamera.m_isInFteAni);
    }

    [Fact]
    public void HeroStageShowsSwitchesAndHides()
    {
        // Database.xml from the data folder serves the hero stage; HeroRota 1 shows it and the
        // switched hero plays attack.
        var run = City("DocResourcePath " + GameHost.DataDir, "SetBundleFromDoc Database.xml", "StartLoadHeroStage", ":frames 3",
            "HeroRota 1", "SwitchHero Hero2", "HeroAnimPlay attack", ":frames 1");
        GameObject stage = GameObject.Find("HeroStage");
        Assert.Equal("attack", stage.transform.Find("Hero2(Clone)").GetComponent<Animator>().currentStateName);
        // HeroRota 2 hides the stage and drops the hero prefab from Database.
        run.Do("HeroRota 2");
        Assert.False(stage.activeSelf);
        Assert.False(Database.Instance.m_prefabs.ContainsKey("hero"));
    }

    [Fact]
    public void HeroIconShowsAHeadTakesMoodsAndHides()
    {
        // Hero icon runs on the world map; ShowHeroIcon 2 shows heroHeads[1], not heroHeads[0].
        var run = new Harness().Do("SVNVersion 1", "UpdateRoleInfo 42\\1Captain\\12560256\\10\\17", "LoadLevel Game_Map", ":frames 10");
        run.Do("ShowHeroIcon 2", "PlayHeroIconAnim 4", ":frames 2");
        HeroHead head = Object.FindObjectOfType<HeroHead>();
        Assert.True(head.heroHeads[1].activeSelf);
        Assert.False(head.heroHeads[0].activeSelf);
        Animator face = head.heroHeads[1].GetComponentInChildren<Animator>();
        // PlayHeroIconAnim and SetHeroHeadState both set the face Animator's state integer.
        Assert.Equal(4, face.GetInteger("state"));
        HeroIconMgr.getInstance().SetHeroHeadState(5);
        Assert.Equal(5, face.GetInteger("state"));
        run.Do("HideHeroIcon");
        Assert.False(head.gameObject.activeSelf);
    }

    [Fact]
    public void TypeBlendSnapsToTheLowViewAndSetsTheControlsInertia()
    {
        // Blend at 5.0 toward the right camera; 30 update calls bring the main camera onto
        // CameraLow within 1e-3.
        var run = City(":call CameraGroup NewCameraTypeTrans TypeControl 5.0", ":call CameraGroup NewCameraTypeTrans AttachToRightCamera");
        for (int i = 0; i < 30; i++)
            run.Do(":call CameraGroup NewCameraTypeTrans UpdateAttachToCamera");
        Assert.True(Vector3.Distance(Find("CameraGroup/CameraLow").position, Camera.main.transform.position) < 1e-3f);
        // The blend also leaves decT at 0.3 on the camera control script.
        Assert.Equal(0.3f, (float)Common.GetLuaMonoComp(GameObject.Find("CameraGroup"), "NewCameraControlTest").m_script.m_args["decT"]);
    }

    [Fact]
    public void IdleMusicFadesInTurnAndAnimationEventsAct()
    {
        // After 40 frames an idle track plays at full volume.
        var run = City(":frames 40");
        AudioSource music = GameObject.Find("BackgroundSound").GetComponent<AudioSource>();
        string first = music.clip.name;
        Assert.StartsWith("m_idle_", first);
        Assert.Equal(1f, music.volume);
        // 59 * 30 + 15 = 1785 more frames, after which the volume has dropped below 1.
        EngineHost.RunFrames(59 * 30 + 15);
        Assert.True(music.volume < 1f);
        // Switched off, the music stays stopped through 1800 frames; switched on, it plays again
        // within a frame.
        run.Do("Sound SwitchBGM:false", ":frames 1800");
        Assert.False(music.isPlaying);
        run.Do("Sound SwitchBGM:true", ":frames 1");
        Assert.True(music.isPlaying);
        string track = music.clip.name;
        // A short off-and-on keeps the same track instead of choosing another.
        run.Do("Sound SwitchBGM:false", ":frames 5", "Sound SwitchBGM:true", ":frames 30");
        Assert.True(music.isPlaying);
        Assert.Equal(track, music.clip.name);
        // A pooled Point prefab with Model/Mesh/Move holding a city_up clip and the move animation
        // controller.
        GameObject point = Scenes.Prefab("Point", go => Scenes.Make("Mesh", Scenes.Make("Model", go.transform).transform, m => Scenes.Make("Move", m.transform, a =>
        {
            a.AddComponent<Animation>().AddClip(AnimationClip.Create("city_up", 1f), "city_up");
            a.AddComponent<CityMoveAnimController>();
        })));
        PoolManager.AddPool("Point", point);
        GameObject spawned = PoolManager.Spawn("Point");
        GameObject move = spawned.transform.Find("Model/Mesh/Move").gameObject;
        // The DestroySelf animation event stops city_up (speed 0) and deactivates the spawned
        // object.
        move.SendMessage("DestroySelf");
        Assert.Equal(0f, move.GetComponent<Animation>()["city_up"].speed);
        Assert.False(spawned.activeSelf);
    }
}
