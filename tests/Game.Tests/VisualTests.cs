/*
 * Loads the art scenes in a Harness and checks the camera scripts, the water and the ambient
 * animations. It drives simulated input (drags, taps, pinches and raw touches set through
 * SwfInput) and then reads transforms, materials and shader keywords. Art seeds Random before each
 * load so the randomised ambient setup repeats from run to run, and gives every scene two frames
 * to start. LodProbe hooks into a camera's culling to observe a LOD state that holds only during
 * the cull.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 10: the art test scene Game_Art with the older city camera, the water and the ambient animations, the art
/// boot; the debug camera's scene Game_ArtDebug with culling and LOD.
/// </summary>
public class VisualTests
{
    /// <summary>
    /// Seeding Random with 7 before the load makes the random offsets in the scene repeat between
    /// runs. The two frames let the scene's scripts start and run a first update.
    /// </summary>
    static Harness Art(string scene = "Game_Art")
    {
        var run = new Harness();
        Random.InitState(7);
        Application.LoadLevel(scene);
        return run.Do(":frames 2");
    }

    static Transform T(string name)
    {
        return GameObject.Find(name).transform;
    }

    static void Click(Harness run, string button)
    {
        run.Do(":click " + button, ":frames 1");
    }

    /// <summary>
    /// Added to a camera, it records the LOD group's forcedLevel while that camera culls. The
    /// starting -2 shows that no cull has run yet, since -1 is a real value meaning no forced
    /// level.
    /// </summary>
    class LodProbe : MonoBehaviour
    {
        public int seen = -2;
        void OnPreCull() { seen = Object.FindObjectOfType<LodControl>().GetComponent<LODGroup>().forcedLevel; }
    }

    [Fact]
    public void DebugCameraMovesByModeDecaysItsSpinAndResetsFromItsButtons()
    {
        var run = Art("Game_ArtDebug");
        Transform cam = T("DebugCamera");
        Vector3 start = cam.position;
        run.Do(":gui");
        // The debug GUI shows the start position and the current mode, MoveHorizon.
        Assert.Contains("Label 'pos(0.0, 30.0, -20.0)MoveHorizon'", run.Out.ToString());
        // In the move mode, a drag to the right pans the camera the opposite way along x at a
        // constant height. A vertical drag leaves x alone, and a tap without movement moves
        // nothing.
        run.Do(":drag 600 300 800 300");
        Assert.True(cam.position.x < start.x - 1 && Mathf.Abs(cam.position.y - start.y) < 0.001f);
        Vector3 moved = cam.position;
        run.Do(":drag 600 300 600 500");
        Assert.Equal(moved.x, cam.position.x, 3);
        moved = cam.position;
        run.Do(":touch 600 300", ":release");
        Assert.Equal(moved, cam.position);
        // Button 1 switches to the rotate mode. A drag then orbits the camera about the axis at
        // (0, 0, 10) by more than 10 degrees, and the spin has decayed to zero after 30 frames.
        Click(run, "1");
        run.Do(":drag 600 300 800 300", ":frames 30");
        Vector3 axis = new Vector3(0, 0, 10);
        Assert.Equal(0f, cam.GetComponent<CameraControl>().rotateSpeed);
        Assert.True(Vector3.Angle(cam.position - axis, start - axis) > 10);
        run.Do(":drag 600 300 600 500");
        Assert.True(cam.position.y < start.y - 1);
        float y = cam.position.y;
        // The pinch whose last two numbers go from 300 to 100 raises the camera by more than 5,
        // and the reverse pinch lowers it by more than 5.
        run.Do(":pinch 640 360 300 100");
        Assert.True(cam.position.y > y + 5);
        y = cam.position.y;
        run.Do(":pinch 640 360 100 300");
        Assert.True(cam.position.y < y - 5);
        // The reset button restores the exact start position.
        Click(run, "reset");
        Assert.Equal(start, cam.position);
    }

    // A finger at x moving by dx this frame, as the Touches helper sets it.
    static void Finger(Harness run, float x, float dx, TouchPhase phase)
    {
        SwfInput.SetTouches(new Touch { position = new Vector2(x, 300), deltaPosition = new Vector2(dx, 0), phase = phase });
        run.Do(":frames 1");
    }

    [Fact]
    public void CityCameraOrbitsWithReleaseInertiaAndPinchesTheFieldOfView()
    {
        var run = Art();
        Transform cam = Camera.main.transform;
        run.Do(":drag 400 300 800 300");
        // A 400-pixel drag to the right is expected to turn the yaw to between 90 and about 100
        // degrees.
        Assert.InRange(cam.eulerAngles.y, 90f, 100.01f);
        run.Do(":touch 400 300");
        // Two moved frames of 40 pixels followed by an Ended phase give the release a speed.
        // Clearing the touches lets the camera coast, and after 40 more frames the yaw has stopped
        // changing.
        Finger(run, 440, 40, TouchPhase.Moved);
        Finger(run, 480, 40, TouchPhase.Ended);
        SwfInput.SetTouches();
        float yaw = cam.eulerAngles.y;
        run.Do(":frames 5");
        Assert.NotEqual(yaw, cam.eulerAngles.y);
        run.Do(":frames 40");
        yaw = cam.eulerAngles.y;
        run.Do(":frames 5");
        Assert.Equal(yaw, cam.eulerAngles.y);
        // Pinching changes only the field of view, never the yaw. One direction pins it at the 20
        // minimum, and the other raises it to at most 46.
        run.Do(":pinch 640 360 100 400", ":frames 5");
        Assert.Equal(yaw, cam.eulerAngles.y);
        Assert.Equal(20f, Camera.main.fieldOfView);
        run.Do(":pinch 640 360 600 100");
        Assert.True(Camera.main.fieldOfView > 20f && Camera.main.fieldOfView <= 46f);
    }

    [Fact]
    public void TiltAboveTheHorizonStopsAtTheShallowLimit()
    {
        var run = Art();
        Transform cam = Camera.main.transform;
        // Dragging up stops the tilt at the 22-degree limit, and dragging down stops it at 48.
        run.Do(":drag 640 700 640 100 1");
        Assert.Equal(22f, cam.eulerAngles.x, 3);
        run.Do(":drag 640 100 640 700 1");
        Assert.Equal(48f, cam.eulerAngles.x, 3);
    }

    [Fact]
    public void TapOnABuildingTurnsAboutThePivotTiltsAndReportsIt()
    {
        var run = Art();
        Transform cam = Camera.main.transform;
        // The building is tapped at its screen position, and the report carries the part of its
        // name after Point, 012.
        Vector3 p = Camera.main.WorldToScreenPoint(T("Point012").position);
        run.Do(":touch " + p.x + " " + p.y, ":release", ":frames 12");
        Assert.True(run.Sent("FocusOnBuilding 012"));
        // After the turn, the camera's ground position lies within a degree of the line from the
        // pivot (10, 0, 0) through the building (16, 0, 6). The pitch stays within the 22 to 48
        // range.
        Vector3 pivot = new Vector3(10, 0, 0), building = new Vector3(16, 0, 6);
        Assert.True(Vector3.Angle(GameUtils.GetVector3NoHeight(cam.position) - pivot, building - pivot) < 1);
        Assert.InRange(cam.eulerAngles.x, 21.99f, 48.01f);
        // The object is renamed Pier and tapped again, and a drag afterwards must still turn the
        // camera.
        T("Point012").name = "Pier";
        p = Camera.main.WorldToScreenPoint(T("Pier").position);
        run.Do(":touch " + p.x + " " + p.y, ":release", ":frames 12");
        float yaw = cam.eulerAngles.y;
        run.Do(":drag 400 300 800 300");
        Assert.NotEqual(yaw, cam.eulerAngles.y);
    }

    [Fact]
    public void TypeTransBlendsTowardTheLowViewAndSettlesThere()
    {
        Art();
        CameraTypeTrans trans = Camera.main.GetComponent<CameraTypeTrans>();
        // Step 5 of the type blend places the camera 40 percent of the way from CameraNormal to
        // CameraLow.
        trans.TypeControl(5);
        Vector3 expect = Vector3.Lerp(T("CameraNormal").position, T("CameraLow").position, 0.4f);
        Assert.True(Vector3.Distance(expect, Camera.main.transform.position) < 0.001f);
        trans.AttachToRightCamera();
        // Forty updates let the attach finish: the type returns to 0, the camera sits on CameraLow
        // and the control's rotate factor becomes 1.5.
        for (int i = 0; i < 40; i++)
            trans.UpdateAttachToCamera();
        Assert.Equal(0, trans.m_TypeNow);
        Assert.True(Vector3.Distance(T("CameraLow").position, Camera.main.transform.position) < 0.001f);
        Assert.Equal(1.5f, Camera.main.GetComponent<CameraControlTest>().rotateFactor);
    }

    [Fact]
    public void CullingByDeviceClassAndLodHighestOnlyWhileCulling()
    {
        // On the default device class, the debug camera culls to Default and Water only. The
        // OnlyRefract bit is added after switching to a mid-end device class and reloading.
        int refract = 1 << LayerMask.NameToLayer("OnlyRefract"), mask = LayerMask.GetMask("Default", "Water");
        var run = Art("Game_ArtDebug");
        Camera cam = T("DebugCamera").GetComponent<Camera>();
        Assert.Equal(mask, cam.cullingMask);
        LodProbe probe = cam.gameObject.AddComponent<LodProbe>();
        run.Do(":frames 1");
        // During the cull the LOD is forced to level 0, and afterwards it is back to -1. CameraLOD
        // also logs its start.
        Assert.Equal(0, probe.seen);
        Assert.Equal(-1, Object.FindObjectOfType<LodControl>().GetComponent<LODGroup>().forcedLevel);
        Assert.True(run.Logged("CameraLOD Start"));
        // SetCullingMask replaces the whole mask with the named layer.
        cam.GetComponent<CameraCulling>().SetCullingMask("Water");
        Assert.Equal(LayerMask.GetMask("Water"), cam.cullingMask);
        GlobalSetting.m_DeviceClass = GlobalSetting.E_DEVICE_CLASS.E_MidEnd_Device;
        Application.LoadLevel("Game_ArtDebug");
        run.Do(":frames 2");
        Assert.Equal(mask | refract, T("DebugCamera").GetComponent<Camera>().cullingMask);
    }

    [Fact]
    public void WaterKeywordsReflectionClonesAndWaveValues()
    {
        var run = Art();
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        // Disabling Displace switches the global keyword to OFF. With the Gerstner component
        // enabled first, re-enabling Displace turns the keyword back to ON.
        T("Sea").GetComponent<Displace>().enabled = false;
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF") && !Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        T("SeaGerstner").GetComponent<GerstnerDisplace>().enabled = true;
        T("Sea").GetComponent<Displace>().enabled = true;
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON") && !Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        // The rock gets exactly one reflection clone, placed on the OnlyReflect layer, that
        // neither casts nor receives shadows.
        Transform clone = T("Island/Rock/reflectClone");
        Assert.Equal(LayerMask.NameToLayer("OnlyReflect"), clone.gameObject.layer);
        Assert.False(clone.GetComponent<Renderer>().castShadows || clone.GetComponent<Renderer>().receiveShadows);
        Assert.Single(T("Island/Rock").Cast<Transform>(), c => c.name == "reflectClone");
        Material wave = T("CitySeaWave/Main").GetComponent<Renderer>().sharedMaterial;
        float before = wave.GetFloat("_Wave");
        // Ten frames change the sea wave material's _Wave value, while _Alpha stays within 0 to 1.
        run.Do(":frames 10");
        Assert.NotEqual(before, wave.GetFloat("_Wave"));
        Assert.InRange(wave.GetFloat("_Alpha"), 0f, 1f);
    }

    [Fact]
    public void AmbientAnimationsDriftDesyncPlayAndHide()
    {
        var run = Art();
        float x = T("Cloud").position.x;
        run.Do(":frames 10");
        // The cloud drifts 1 unit along x over 10 frames.
        Assert.Equal(x + 1f, T("Cloud").position.x, 3);
        // The 12 counts Art's two frames plus these ten. A normalized time different from the one
        // a start at zero would reach shows a random offset.
        Assert.NotEqual(12 / 30f / 4, T("Plane").GetComponent<Animation>()["fly"].normalizedTime, 2);
        Assert.NotEqual(12 / 30f / 3, T("Seagull").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 2);
        Assert.True(T("Flag").GetComponent<Animation>().IsPlaying("wave"));
        Assert.True(T("Boat").GetComponent<AnimationComponent>().m_isAnimPlay);
        run.Do(":frames 30");
        // After 30 more frames the firework is either gone or inactive.
        Assert.False(GameObject.Find("Firework") != null && GameObject.Find("Firework").activeSelf);
    }

    [Fact]
    public void CloudFarFromTheDataCentreIsDroppedInTheMap()
    {
        var run = new Harness();
        Application.LoadLevel("Game_04_Map");
        run.Do(":frames 1");
        // A cloud at (50, 5, 0) is registered with the terrain manager. Within 70 frames it must
        // be destroyed, which Unity's == null reports as true, and removed from the list.
        GameObject cloud = Scenes.Make("FarCloud", null, go => { go.transform.position = new Vector3(50, 5, 0); go.AddComponent<CloudMove>(); });
        TerrainManager.getInstance().m_clouds.Add(cloud);
        run.Do(":frames 70");
        Assert.True(cloud == null);
        Assert.DoesNotContain(cloud, TerrainManager.getInstance().m_clouds);
    }

    [Fact]
    public void ArtBootSpawnsItsLoaderOnceAcrossLoads()
    {
        var run = Art();
        // Reloading the art scene must leave a single art loader.
        Application.LoadLevel("Game_Art");
        run.Do(":frames 2");
        Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name == "LoadNavMeshForArt(Clone)");
    }
}
