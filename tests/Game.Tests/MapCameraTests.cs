using System.Linq;
using Prj303.Control;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 5: the world-map camera, touches, ocean tiles and terrain in Game_04_Map.
/// </summary>
public class MapCameraTests
{
    /// <summary>
    /// Three frames give the scene's start-up code time to run before a test looks at it.
    /// </summary>
    static Harness Map()
    {
        var run = new Harness();
        Application.LoadLevel("Game_04_Map");
        return run.Do(":frames 3");
    }

    static Vector2 Coordinate(Harness run)
    {
        // Reads the newest coordinate report; 17 is the length of "UpdateCoordinate " including
        // its space, and x comes before y.
        string[] f = run.ToLua.Last(m => m.StartsWith("UpdateCoordinate ")).Substring(17).Split('\u0001');
        return new Vector2(float.Parse(f[0]), float.Parse(f[1]));
    }

    /// <summary>
    /// Intersects the screen ray with the sea plane y = 0. For example, origin y 100 and direction
    /// y -0.5 give a ratio of -200, and origin plus 200 times the direction lands at y 0.
    /// </summary>
    static Vector3 SeaUnder(Vector2 screen)
    {
        Ray ray = Camera.main.ScreenPointToRay(screen);
        return ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
    }

    static Vector2 ViewCentre()
    {
        // The point where the view centre meets the sea, turned into map coordinates.
        Vector3 p = WorldMapConfig.CalcSeaLevelPos();
        return WorldMapConfig.PosToCoordinate(p.x, p.z);
    }

    [Fact]
    public void CameraStartsOverTheCityWithTheOceanAroundIt()
    {
        var run = Map();
        Assert.True(run.Sent("CameraReady 0"));
        // The first view request is for the centre 256, 512, and the camera really does look
        // there.
        Assert.True(run.Sent("UpdateWorldMapView 256\u0001512"));
        Assert.Equal(new Vector2(256, 512), ViewCentre());
        Assert.Equal(25, GameObject.Find("sea_map").GetComponentsInChildren<MeshRenderer>().Length);
        // The tile load counter sits at 1 once start-up is done.
        Assert.Equal(1, (int)WorldMapMgr.getInstance().isLoadOceanTile);
    }

    [Fact]
    public void DragPansAgainstTheFingerWithInertiaUpToTheLimit()
    {
        // The finger moves from 1000,600 to 300,200; the view moves the other way, so x grows
        // until the WorldMapLimit of 300 stops it.
        var run = Map().Do("WorldMapLimit 300\\11024", ":drag 1000 600 300 200");
        Assert.True(run.Sent("FoldCDBar"));
        int moved = run.ToLua.Count(m => m.StartsWith("UpdateCoordinate"));
        // Coordinates keep changing after the finger has lifted, which is the inertia.
        run.Do(":frames 20");
        Assert.True(run.ToLua.Count(m => m.StartsWith("UpdateCoordinate")) > moved);
        Assert.Equal(300, Coordinate(run).x);
        Assert.True(Coordinate(run).y < 500);
    }

    [Fact]
    public void PinchBlendsTowardTheLowPointKeepingTheSeaPointUnderTheFingers()
    {
        var run = Map();
        Vector2 centre = new Vector2(400, 300);
        Vector3 before = SeaUnder(centre);
        float height = Camera.main.transform.position.y;
        // Fingers spreading from 100 to 300 pixels apart around 400,300 lower the camera, while
        // the sea point under that centre moves by less than 0.05.
        run.Do(":pinch 400 300 100 300", ":frames 2");
        Assert.True(Camera.main.transform.position.y < height);
        Assert.True(Vector3.Distance(before, SeaUnder(centre)) < 0.05f);
    }

    [Fact]
    public void TapMovesTheBlinkingMarkerToTheTileAndReportsAnIsland()
    {
        var run = Map().Do(":touch 700 300", ":release");
        Vector3 sea = SeaUnder(new Vector2(700, 300));
        Vector2 tile = WorldMapConfig.CalcTileCenterPoint(sea.x, sea.z);
        GameObject marker = GameObject.Find("TileSelected(Clone)");
        // The marker snaps to the tapped tile's centre, just above the sea at y 0.05.
        Assert.Equal(new Vector3(tile.x, 0.05f, tile.y), marker.transform.position);
        Assert.True(marker.GetComponent<TileSelected>().isBlink());
        Vector3 castle = Camera.main.WorldToScreenPoint(GameObject.Find("evil_castle").transform.position);
        run.Do(":frames 30", ":touch " + castle.x + " " + castle.y, ":release");
        // The island's ID packs its coordinate as x * 10000 + y, so 250, 505 gives 2500505.
        Assert.True(run.Sent("ClickIsland EvilCastle\u0001" + (250 * 10000 + 505)));
        Vector2 rock = WorldMapConfig.CoordinateToPos(new Vector2(260, 520));
        Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(rock.x, 0, rock.y));
        run.Do(":frames 30", ":touch " + s.x + " " + s.y, ":release");
        // A tap on the rock's tile, listed as static terrain under key 2600520, must not move the
        // marker there.
        Assert.NotEqual(new Vector3(rock.x, 0.05f, rock.y), marker.transform.position);
    }

    [Fact]
    public void FlyToWaitsForTheTilesThenReportsReady()
    {
        // The first batch end finishes start-up loading; the fly-to still needs a batch end of its
        // own before it reports CameraReady 1.
        var run = Map().Do("UpdateOceanPointsEnd 0", "MoveCamerToMyCity 300\\1600", ":frames 10");
        Assert.False(run.Sent("CameraReady 1"));
        run.Do("UpdateOceanPointsEnd 0", ":frames 3");
        Assert.True(run.Sent("CameraReady 1"));
        Assert.Equal(new Vector2(300, 600), ViewCentre());
        // FocusPos reports ready with the next counter value once it arrives.
        run.Do("FocusPos 0\\1256\\1512", ":frames 70");
        Assert.True(run.Sent("CameraReady 2"));
        run.Do("DebugShowGrid");
        Assert.True(GameObject.Find("Grid").activeSelf);
    }

    [Fact]
    public void TileLoadCounterFollowsRequestsArrivalsAndErrors()
    {
        // After both lines, the counter is back at the 1 it held after start-up.
        var run = Map().Do("AddOnceanTileReference", "UseCachedOceanPoints 0");
        Assert.Equal(1, (int)WorldMapMgr.getInstance().isLoadOceanTile);
        // Across an error, a batch end, a refresh and a small drag, only one more view request is
        // sent, and the counter ends at 1 again.
        run.Do("UpdateWorldMapInfoError", "UpdateOceanPointsEnd 0", "RefreshOnceanTile", ":drag 600 300 590 290");
        Assert.Equal(2, run.ToLua.Count(m => m.StartsWith("UpdateWorldMapView")));
        Assert.Equal(1, (int)WorldMapMgr.getInstance().isLoadOceanTile);
    }

    [Fact]
    public void TerrainSeaColourAndBillboardFollowTheView()
    {
        var run = Map();
        Assert.NotNull(GameObject.Find("Island_A(Clone)"));
        Assert.NotNull(GameObject.Find("Reef_A(Clone)"));
        Assert.Single(Object.FindObjectsOfType<BoxCollider>(), c => c.name == "island_a");
        // The static-terrain key for 260, 520 is 260 * 10000 + 520.
        Assert.True(TerrainManager.getInstance().GetCurrentMapStaticType().ContainsKey(2600520));
        Assert.Equal("CityDive", SeaMapConfig.GetInstance().cityDivePrefab.name);
        Material sea = GameObject.Find("sea_map").transform.Find("Tile").GetComponent<MeshRenderer>().sharedMaterial;
        CameraWonder wonder = GameObject.Find("sea_map").GetComponent<CameraWonder>();
        run.Do(":drag 600 300 500 300");
        // Near the start, the sea's green channel lies between the wonder colour plus 0.1 and the
        // centre colour; after flying to 500,512 it lies between normal and wonder minus 0.1.
        Assert.InRange(sea.GetColor("_BaseColor").g, wonder.wonder.g + 0.1f, wonder.center.g);
        run.Do("MoveCamerToMyCity 500\\1512", ":frames 10");
        Assert.InRange(sea.GetColor("_BaseColor").g, wonder.normal.g, wonder.wonder.g - 0.1f);
        CameraFacingBillboard label = new GameObject("txtFace").AddComponent<CameraFacingBillboard>();
        // m_needUpdate makes the label turn toward the camera's forward direction.
        label.m_needUpdate = true;
        run.Do(":frames 2");
        Assert.True(Vector3.Distance(Camera.main.transform.forward, label.transform.forward) < 0.001f);
        // A face-up label must keep its position through a zoom.
        label.m_isFaceUp = true;
        Vector3 at = label.transform.position;
        run.Do(":frames 60", ":pinch 400 300 100 300", ":frames 2");
        Assert.True(Vector3.Distance(at, label.transform.position) < 0.1f);
    }

    [Fact]
    public void OnlyAStillSingleFingerReleaseIsATap()
    {
        // A release after movement does not count as a tap.
        var run = Map().Do(":drag 600 300 650 300", ":frames 1");
        Assert.False(GameObject.Find("TileSelected(Clone)").GetComponent<TileSelected>().isBlink());
        // The trailing 2 gives a two-finger pinch, which also clears bNoMoveRelease.
        run.Do(":pinch 600 300 100 104 2", ":frames 1");
        Assert.False(TouchMgr.getInstance().bNoMoveRelease);
        // Switching CameraType while the finger is down keeps its release from counting as a tap.
        run.Do(":touch 600 300", "CameraType 1", ":release");
        Assert.False(GameObject.Find("TileSelected(Clone)").GetComponent<TileSelected>().isBlink());
    }
}
