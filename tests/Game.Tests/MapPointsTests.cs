/*
 * Fills the world map with points through Harness commands, then checks their objects, pools,
 * icons and animations. Points are kept in WorldMapMgr's fordemo list, and each is found by its
 * type. Lua messages in run.ToLua identify a point by x * 10000 + y, so the HQ at 256, 512 is
 * 2560512. The last test covers the FTE01 tutorial map run by TutorialMgr.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 6: the world map's points, war icons, headquarters states, troops and the tutorial map.
/// </summary>
public class MapPointsTests
{
    /// <summary>
    /// Headquarters point 1 at 256, 512 owned by Tom, with fields joined by \\1.
    /// </summary>
    const string HQ = "UpdateOceanPoint 1\\1HeadQuarters\\1256\\1512\\142\\10\\17\\13\\11\\1Tom\\11\\10\\10\\10\\10\\11";

    // The map entered from the start for a role at (256, 512), the consts the points read, the server clock at 1000.
    static Harness Map()
    {
        // The five frames let the map scene start; the final frame lets the constants and clock
        // take effect before a test adds points.
        return new Harness().Do("SVNVersion 1", "UpdateRoleInfo 42\\1Captain\\12560512\\10\\17", "LoadLevel Game_Map", ":frames 5",
            "SetConst SA_Proto\\1STRATEGY_SIDE_DEFENDER\\11", "SetConst SA_Proto\\1STRATEGY_SIDE_ATTACKER\\12",
            "SetConst SA_Proto\\1STRATEGY_SIDE_THRID\\13", "SetConst SA_WorldPointOwner\\1Mine\\11",
            "SetConst SA_WorldPointOwner\\1Friendly\\12", "SetConst SA_WorldPointOwner\\1Enemy\\13", "SetSeverTime 1000", ":frames 1");
    }

    static Vector3 At(float x, float y)
    {
        // World position on the sea plane for a map coordinate.
        Vector2 pos = WorldMapConfig.CoordinateToPos(new Vector2(x, y));
        return new Vector3(pos.x, 0, pos.y);
    }

    static T Point<T>() where T : ForDemoFakeBase
    {
        // Single fails the test unless exactly one point of that type exists.
        return WorldMapMgr.getInstance().fordemo.OfType<T>().Single();
    }

    [Fact]
    public void OceanPointsSpawnChangeAndLeaveTheirPools()
    {
        var run = Map().Do(HQ, "UpdateOceanPoint 2\\1Resource\\1258\\1512\\10\\10\\10\\12\\11\\1Oil\\15",
            "UpdateOceanPoint 3\\1Fort\\1254\\1512\\10\\10\\10\\11\\10\\1Fort\\10", "UpdateOceanPoint 4\\1Monster\\1256\\1514\\10\\10\\10\\14\\10\\1M\\10", ":frames 2");
        // Each of the four update lines creates its own point object.
        Assert.Equal(4, WorldMapMgr.getInstance().fordemo.Count);
        ForDemoFakeResources res = Point<ForDemoFakeResources>();
        Assert.Equal(At(258, 512), res.transform.position);
        // The level digit is a prefab instance placed under Level_Point.
        Assert.Equal("Number2(Clone)", res.mesh.transform.Find("Level_Point").GetChild(0).name);
        Assert.Equal("myFlag", res.GetFlagMaterial().mainTexture.name);
        Assert.True(res.mapFlag.activeSelf);
        // A change replaces the monster's level, while the name and level events update the
        // headquarters in place.
        run.Do("OnOceanPointChanged 4\\1Monster\\1256\\1514\\10\\10\\10\\15\\10\\1M\\10", "OnCityNameChanged 1\\1Ann", "OnCityLevelChanged 1\\14", ":frames 1");
        Assert.Equal(5, Point<MonsterPoint>().level);
        Assert.Equal("Ann", Point<ForDemoFakeHeadQuaters>().txt.GetComponent<TextMesh>().text);
        Assert.Equal(4, Point<ForDemoFakeHeadQuaters>().cityLevel);
        // A deleted fort goes back to its pool; the next fort takes it, so only one Fort object
        // exists.
        run.Do("OnOceanPointDeleted 3", ":frames 1");
        Assert.Empty(WorldMapMgr.getInstance().fordemo.OfType<FortPoint>());
        run.Do("UpdateOceanPoint 5\\1Fort\\1252\\1512\\10\\10\\10\\11\\10\\1F\\10", ":frames 1");
        Assert.Equal(1, PoolManager.GetObjects().Count(o => o.name == "Fort"));
        // ResetMapInfo empties the whole point list.
        run.Do("ResetMapInfo 0", ":frames 1");
        Assert.Empty(WorldMapMgr.getInstance().fordemo);
    }

    [Fact]
    public void ViewBatchKeepsOnlyItsPointsUnlessCached()
    {
        // After the view content changes, a batch end drops points not resent, unless cached
        // points are reused; here the HQ and fort both stay.
        var run = Map().Do(HQ, "UpdateOceanPoint 3\\1Fort\\1254\\1512\\10\\10\\10\\11\\10\\1F\\10", "UpdateOceanPointsEnd 2",
            "OnGridViewContentChanged 1", HQ, "UseCachedOceanPoints 1", ":frames 1");
        Assert.Equal(2, WorldMapMgr.getInstance().fordemo.Count);
        // A batch that resends only the HQ removes the fort.
        run.Do(HQ, "UpdateOceanPointsEnd 1", ":frames 1");
        Assert.IsType<ForDemoFakeHeadQuaters>(WorldMapMgr.getInstance().fordemo.Single());
    }

    [Fact]
    public void WarIconsFollowTheSideComeBackAfterAResetAndATapOnTheFlagClicksIt()
    {
        var run = Map().Do(HQ, "UpdateOceanPoint 4\\1Monster\\1256\\1514\\10\\10\\10\\14\\10\\1M\\12", ":frames 2");
        // The HQ at 256,512 shows a Defence war icon; the monster at 256,514 shows a Monster one.
        Assert.Contains(run.ToLua, m => m.StartsWith("AddIconWar 2560512") && m.EndsWith("Defence"));
        Assert.Contains(run.ToLua, m => m.StartsWith("AddIconWar 2560514") && m.EndsWith("Monster"));
        // A battle notice for point 1 switches its icon to the third side.
        run.Do("OnBattleNotify 1\\19\\13", ":frames 1");
        Assert.Contains(run.ToLua, m => m.StartsWith("AddIconWar 2560512") && m.EndsWith("Third"));
        run.ToLua.Clear();
        // Reset removes both icons, and Recover adds both again.
        run.Do("ResetFlagState", "RecoverFlagState", ":frames 2");
        Assert.Equal(new[] { "RemoveIconWar 2560512", "RemoveIconWar 2560514" }, run.ToLua.Where(m => m.StartsWith("Remove")).OrderBy(m => m));
        Assert.Equal(2, run.ToLua.Count(m => m.StartsWith("AddIconWar")));
        Vector3 flag = Camera.main.WorldToScreenPoint(Point<ForDemoFakeHeadQuaters>().mapFlag.transform.position);
        // A touch 40 pixels to the side of the flag does not hit it.
        run.Do(":touch " + (flag.x + 40) + " " + flag.y, ":release");
        Assert.False(run.Sent("OnMapFlagClicked"));
        run.Do(":touch " + flag.x + " " + flag.y, ":release");
        Assert.True(run.Sent("OnMapFlagClicked 2560512"));
    }

    [Fact]
    public void HeadquartersShowsShieldBurnSmokeGunsAndHidesForBattle()
    {
        // This headquarters line differs in its later fields, giving a shield, base state 2 and
        // the tier-2 gun.
        var run = Map().Do("UpdateOceanPoint 1\\1HeadQuarters\\1256\\1512\\142\\10\\17\\13\\11\\1Tom\\10\\11001\\11002\\11001\\10\\12", ":frames 2");
        ForDemoFakeHeadQuaters hq = Point<ForDemoFakeHeadQuaters>();
        Base b = hq.transform.Find("Base").GetComponent<Base>();
        Transform city = hq.mesh.transform.Find("Headquarters");
        Assert.Equal("city_under_defense", city.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.NotNull(hq.transform.Find("Base/Shield(Clone)"));
        Assert.Equal(2, b.getState());
        Assert.True(hq.mesh.transform.Find("Gun_pos/Headquarters_GunT2").gameObject.activeSelf);
        Assert.False(hq.mesh.transform.Find("Gun_pos/Headquarters_GunT1").gameObject.activeSelf);
        // After 45 frames the burn material gives way to the normal one and the base goes to state
        // 3; after 40 more it is back at 0.
        run.Do(":frames 45");
        Assert.Equal("ResourceAll_w", city.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal(3, b.getState());
        run.Do(":frames 40");
        Assert.Equal(0, b.getState());
        run.Do("OnBattleNotify 1\\19\\10", ":frames 1");
        Assert.Equal(1, b.getState());
        // A small drag, then zooming in twice over the city, asks Lua to enter battle 9, the
        // battle ID from the notice.
        run.Do(":drag 640 360 645 362", ":pinch 640 360 100 600", ":pinch 640 360 100 600", ":frames 1");
        Assert.True(run.Sent("EnterBattle 9"));
        // Entering hides the level point and resets the base; returning to the map restores both.
        run.Do("EnterBattleBegin", "EnterBattleSuccess", ":frames 1");
        Assert.False(hq.mesh.transform.Find("Resource_Lv_Point").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(0, b.getState());
        run.Do(":frames 31", "BackToMap", ":frames 31");
        Assert.Equal(1, b.getState());
        Assert.True(hq.mesh.transform.Find("Resource_Lv_Point").GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void MovedCitySinksRisesAndItsOldPointIsDestroyedAtTheAnimationEnd()
    {
        // Moving the city keeps the old and new points side by side while the sink, rise and dive
        // effects play.
        var run = Map().Do(HQ, ":frames 1", "UpdateOceanPoint 1\\1HeadQuarters\\1260\\1516\\142\\10\\17\\13\\11\\1Tom\\11\\10\\10\\10\\10\\11", ":frames 1");
        Assert.Equal(2, WorldMapMgr.getInstance().fordemo.Count);
        Assert.NotNull(GameObject.Find("CityTransDown(Clone)"));
        Assert.NotNull(GameObject.Find("CityTransUp(Clone)"));
        Assert.NotNull(GameObject.Find("CityDive(Clone)"));
        run.Do(":frames 35");
        // When the animation ends, only the point at the new coordinate remains.
        Assert.Equal(new Vector2(260, 516), WorldMapMgr.getInstance().fordemo.Single().c_pos);
        run.Do(":frames 40");
        Assert.True(Point<ForDemoFakeHeadQuaters>().mesh.activeSelf);
    }

    [Fact]
    public void TroopsMarchPopAndLeaveAndTheBattlePointIsMarked()
    {
        // Troop 7 marches from 250,510 to 260,510.
        var run = Map().Do("UpdateTroops 7\\1250\\1510\\1260\\1510\\1-1\\11\\10\\10\\10\\10", ":frames 15");
        Troop troop = Object.FindObjectsOfType<Troop>().Single();
        // After 15 frames it is within a tenth of the path length of the point three quarters
        // along.
        Assert.InRange(Vector3.Distance(troop.transform.position, Vector3.Lerp(At(250, 510), At(260, 510), 0.75f)), 0f, 0.1f * Vector3.Distance(At(250, 510), At(260, 510)));
        run.Do(":frames 30");
        Assert.Equal(At(260, 510), troop.transform.position);
        // The camera flies to the troop; after two batch ends the troop is selected.
        run.Do("FocusTroop 0\\1250\\1510\\1260\\1510", "UpdateOceanPointsEnd 0", "UpdateOceanPointsEnd 0", ":frames 40");
        Assert.True(run.Sent("SelectTroop 7"));
        run.ToLua.Clear();
        // A troop pop also selects it once its two batches end.
        run.Do("UpdateTroopPop 7", "UpdateOceanPointsEnd 0", "UpdateOceanPointsEnd 0", ":frames 40");
        Assert.True(run.Sent("SelectTroop 7"));
        run.Do("DeleteTroop 7", ":frames 1");
        Assert.Empty(Object.FindObjectsOfType<Troop>());
        // A battle position on the HQ's coordinate shows the battle marker on that point.
        run.Do(HQ, "SetBattlePos 256\\1512", ":frames 1");
        Assert.True(Point<ForDemoFakeHeadQuaters>().transform.Find("WorldmapBattle(Clone)").gameObject.activeSelf);
    }

    [Fact]
    public void TutorialMapDoesWhatLuaAsks()
    {
        // The tutorial map loads in FTE01 when Lua asks for it.
        var run = new Harness().Do("LoadLevel FTE01", ":frames 3", "TutorialLoad", "StartLoadHeroStage", ":frames 4");
        run.Do("TutorialCreateElite", "CreateTutorialTroop", "CreateTutorialSpy", "ShowMayDay", "ShowCityFlag", "ShowTutorialSkill");
        TutorialMapBattle map = TutorialMgr.getInstance().m_tutorialMap;
        Assert.Equal(Vector3.zero, map.transform.position);
        Assert.True(map.m_elite.activeSelf && map.m_troop.activeSelf && map.m_spy.activeSelf && map.m_skill.particleSystem.isPlaying);
        Assert.True(run.Sent("ShowMayDay ") && run.Sent("ShowCityFlag "));
        // Battle 1 moves the camera rig to x 3 and has it follow.
        run.Do("EnterTutorialBattle 1", "SetResumePauseRound", ":frames 70");
        Assert.True(TutorialMgr.getInstance().isInTutorialMapBattle());
        Assert.Equal(1, map.GetBattleIndex());
        Assert.Equal(3, Camera.main.transform.parent.position.x);
        Assert.True(map.m_cameraFollow);
        // Continuing the battle stops the camera follow.
        run.Do("SetTutorialBattleContinue", ":frames 70");
        Assert.False(map.m_cameraFollow);
        // Ending the tutorial map removes it and leaves battle mode.
        run.Do("SetTutorialMapEnd", ":frames 1");
        Assert.Null(TutorialMgr.getInstance().m_tutorialMap);
        Assert.False(TutorialMgr.getInstance().isInTutorialMapBattle());
    }
}
