/*
 * Checks the boot and the message bridge. It covers the single LoadNavMesh loader, how Lua errors,
 * output and unknown or malformed messages reach the log, how SetConst fills the ConstLoader
 * tables, and how ':call' reaches a function on a scene script.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 2: the start, the log bridge, named constants and the Lua calls into the script classes.
/// </summary>
public class StartTests
{
    /// <summary>
    /// Counts live LoadNavMesh components by object name, so a second clone would show up as 2.
    /// </summary>
    static int Count(string name)
    {
        return Object.FindObjectsOfType<LoadNavMesh>().Count(n => n.gameObject.name == name);
    }

    [Fact]
    public void BootSpawnsOneLoaderKeptAcrossBoots()
    {
        var run = new Harness().Do(":frames 10");
        Assert.Equal(1, Count("LoadNavMesh(Clone)"));
        // Reloading the start scene must not spawn another loader, because the existing one
        // survives the load.
        Application.LoadLevel("Game_01_test_start");
        run.Do(":frames 3");
        Assert.Equal(1, Count("LoadNavMesh(Clone)"));
    }

    [Fact]
    public void LogBridgeReportsErrorsLinesAndBadMessages()
    {
        // SetConst with a single field is too short and is expected to log an
        // IndexOutOfRangeException rather than stop the run.
        var run = new Harness().Do("LuaError boom", "LuaOut hello", "NoSuchCommand x", "SetConst a", ":frames 1");
        Assert.Contains(run.Logs, l => l.StartsWith("Error") && l.Contains("boom"));
        Assert.Contains(run.Logs, l => l.StartsWith("Log") && l.Contains("hello"));
        Assert.True(run.Logged("Can't handle message NoSuchCommand"));
        Assert.True(run.Logged("IndexOutOfRangeException"));
    }

    [Fact]
    public void SetConstKeepsTheFirstValueAndFailsOnAnUnknownGroup()
    {
        // The second SetConst for the same key is ignored, so the value stays 50 and does not
        // become 70.
        var run = new Harness().Do("SetConst SA_HitRatio\\1ShootBullet_Ratio\\150", "SetConst SA_HitRatio\\1ShootBullet_Ratio\\170");
        Assert.Equal(50, ConstLoader.SA_HitRatio["ShootBullet_Ratio"]);
        run.Do("SetConst SA_NoGroup\\1x\\11");
        Assert.True(run.Logged("KeyNotFoundException"));
    }

    [Fact]
    public void CallReachesTheRegisteredFunctionOrLogsAnUnknownOne()
    {
        var run = new Harness();
        Application.LoadLevel("Game_03_City");
        // ':call' takes the object, the component, the function and its arguments. Argument 1
        // hides the inside building and shows the outside one.
        run.Do(":frames 2", ":call CityBuildingBase CityBuildingBase SetSwitchBuilding 1");
        GameObject root = GameObject.Find("CityBuildingBase");
        Assert.False(root.transform.Find("InsideBuilding").gameObject.activeSelf);
        Assert.True(root.transform.Find("OutsideBuilding").gameObject.activeSelf);
        run.Do(":call CityBuildingBase CityBuildingBase NoSuchFunction");
        Assert.True(run.Logged("has no function NoSuchFunction"));
    }
}
