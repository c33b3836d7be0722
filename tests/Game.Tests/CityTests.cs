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
        var run = new Harness().Do("SetConst SA_BuildingEffect\\1StartUp\\11", "SetConst SA_BuildingEffect\\1UpGrade\\12",
            "SetConst SA_BuildingEffect\\1EndUp\\13", "SetConst SA_BuildingEffect\\1StartBuild\\14", "SetConst SA_BuildingEffect\\1Build\\15", "SetConst SA_BuildingEffect\\1EndBuild\\16", "SetConst SA_BuildingFlag\\1Locked\\11", "SetConst SA_BuildingFlag\\1RepairIcon\\12",
            "SetConst SA_BuildingFlag\\1CanUp\\14", "SetConst SA_HeroRotaDirection\\1ShowHeroRota\\11", "SetConst SA_HeroRotaDirection\\1HideHeroRota\\12");
        Application.LoadLevel("Game_03_City");
        return run.Do(":frames 2").Do(lines);
    }

    static Transform Find(string path)
    {
        return GameObject.Find(path).transform;
    }

    [Fact]
    public void AddBuildingPlacesTheModelOnItsSlotAndRemoveTakesItAway()
    {
        var run = City(":call CityBuildingBase CityBuildingBase AddBuilding 3 12003", ":frames 1");
        Transform model = Find("Point3").Find("Building12(Clone)");
        Assert.NotNull(model);
        Assert.Contains(model.gameObject, CSBuildingMgr.buildingList[12]);
        Assert.False(Find("Point3").Find("BuildingPoint/Address").gameObject.activeSelf);
        run.Do(":call CityBuildingBase CityBuildingBase SetBuildingFlag true 3 12003 4 0", ":frames 1");
        Assert.NotNull(model.Find("Building_Lv_Point/Unlocked(Clone)"));
        Assert.NotNull(model.Find("Info/BuildingInfo/buildingIcon"));
        run.Do(":call CityBuildingBase CityBuildingBase RemoveBuilding 3 12003", ":frames 1");
        Assert.Null(Find("Point3").Find("Building12(Clone)"));
        Assert.Empty(CSBuildingMgr.buildingList[12]);
        Assert.True(Find("Point3").Find("BuildingPoint/Address").gameObject.activeSelf);
    }

    [Fact]
    public void EffectPlaysStartThenLoopsAndItsEndDestroysIt()
    {
        var run = City();
        GameObject effect = (GameObject)Object.Instantiate(Resources.Load("_GameObject/Building/BuildingUpgradeAnim_a"));
        effect.transform.parent = Find("Point3");
        run.Do(":frames 1", ":call CityBuildingBase CityBuildingBase PlayBuildingAnim 3 1", ":frames 40");
        Animation anim = effect.GetComponentInChildren<Animation>();
        Assert.True(anim.IsPlaying("Idle"));
        run.Do(":call CityBuildingBase CityBuildingBase PlayBuildingAnim 3 3", ":frames 40");
        Assert.True(effect == null);
    }

    [Fact]
    public void BuildingMessagesReachTheLuaTableAndStartAnimationTheModels()
    {
        var run = City("Building up\\13", "SelectBuildingBySlot 3", "CameraReturn", ":call CityBuildingBase CityBuildingBase AddBuilding 2 12001");
        Assert.True(run.Sent("CSBuildingMgr.HandleLuaMessage"));
        Assert.True(run.Sent("CSBuildingMgr.SelectBuildingBySlot"));
        Assert.True(run.Sent("CSBuildingMgr.CameraReturn"));
        Animation anim = Find("Point2").Find("Building12(Clone)").gameObject.AddComponent<Animation>();
        anim.clip = AnimationClip.Create("open", 5f);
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
        run.Do(":call CameraGroup NewCameraControlTest SelectBuildingByObj @Point4", ":frames 12");
        Assert.True(run.Sent("FocusOnBuilding 4\u0001"));
        Assert.NotEqual(before, Find("CameraGroup").rotation);
    }

    [Fact]
    public void SwitchCameraKeepsEachViewsPose()
    {
        var run = City();
        Camera cam = Camera.main;
        Vector3 inside = cam.transform.localPosition;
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
        var run = City("DisableUnityCamera");
        GameObject bg = Find("CameraGroup").Find("Background Camera").gameObject;
        Assert.True(bg.activeSelf);
        Assert.False(Find("CameraGroup/Main Camera").GetComponent<Camera>().enabled);
        Assert.NotNull(GameObject.Find("Background Image").GetComponent<GUITexture>().texture);
        run.Do("EnableUnityCamera");
        Assert.False(bg.activeSelf);
        Assert.True(Find("CameraGroup/Main Camera").GetComponent<Camera>().enabled);
        GameObject group = GameObject.Find("CameraGroup");
        run.Do("ShowUIBackground");
        Assert.False(group.activeSelf);
        run.Do("HideUIBackground");
        Assert.True(group.activeSelf);
    }

    [Fact]
    public void CityCameraAnimationSendsItsMidAndEnd()
    {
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
        var run = City("HeroRota 1", "SwitchHero Hero1", "HeroAnimPlay attack", ":frames 1");
        GameObject stage = GameObject.Find("HeroStage");
        Assert.Equal("attack", stage.transform.Find("Hero1(Clone)").GetComponent<Animator>().currentStateName);
        run.Do("HeroRota 2");
        Assert.False(stage.activeSelf);
    }

    [Fact]
    public void HeroIconShowsAHeadTakesMoodsAndHides()
    {
        var run = City("ShowHeroIcon 2", "PlayHeroIconAnim 4");
        HeroHead head = Object.FindObjectOfType<HeroHead>();
        Assert.True(head.heroHeads[1].activeSelf);
        Animator face = head.heroHeads[1].GetComponentInChildren<Animator>();
        Assert.Equal(4, face.GetInteger("state"));
        HeroIconMgr.getInstance().SetHeroHeadState(5);
        Assert.Equal(5, face.GetInteger("state"));
        run.Do("HideHeroIcon");
        Assert.False(head.gameObject.activeSelf);
    }

    [Fact]
    public void TypeBlendSnapsToTheLowViewAndSetsTheControlsInertia()
    {
        var run = City(":call CameraGroup NewCameraTypeTrans TypeControl 5.0", ":call CameraGroup NewCameraTypeTrans AttachToRightCamera");
        for (int i = 0; i < 30; i++)
            run.Do(":call CameraGroup NewCameraTypeTrans UpdateAttachToCamera");
        Assert.Equal(Find("CameraGroup/CameraLow").position, Camera.main.transform.position);
        Assert.Equal(0.3f, (float)Common.GetLuaMonoComp(GameObject.Find("CameraGroup"), "NewCameraControlTest").m_script.m_args["decT"]);
    }
}
