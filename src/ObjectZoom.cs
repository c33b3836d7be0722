/*
 * Animates an object's uniform scale between smallscale and bigscale and passes each zoom command
 * on to child objects. Start hooks StartZoom to the BattleObjCreator event on MainCamera and to
 * the SonTransObjects event of the Parent's ObjectZoom, so commands flow from the camera to this
 * object and then to its children. Each forwarded start uses the opposite direction. StartZoom
 * only records state and direction. Update then steps ztime by zdeltat once per frame until it
 * reaches 1, and shows or hides the object whenever its scale crosses visiblescale.
 */
using UnityEngine;

public class ObjectZoom : MonoBehaviour
{
    public Transform MainCamera;
    public Transform Parent;
    /// <summary>
    /// StartZoom fits both this signature and BattleObjCreator.ObjectsZoom, which is why the same
    /// method can subscribe to the camera and to the parent.
    /// </summary>
    public delegate void SonObjectZoom(zoomdir zoom_dir, zoomstate zoom_state, float tstart, float tdelta);
    public event SonObjectZoom SonTransObjects;
    private zoomdir zdir;
    private zoomstate zstate;
    public bool isVisible;
    public float visiblescale;
    public float smallscale;
    public float bigscale;
    public float scalenow;
    private float ztime;
    private float zdeltat;

    // Use this for initialization
    void Start()
    {
        // Only the x component is read, so this assumes the starting scale is uniform.
        scalenow = transform.localScale.x;
        if (MainCamera != null)
        {
            BattleObjCreator bc = MainCamera.GetComponent<BattleObjCreator>();
            bc.transObjects += new BattleObjCreator.ObjectsZoom(StartZoom);
        }
        if (Parent != null)
        {
            ObjectZoom oz = Parent.GetComponent<ObjectZoom>();
            oz.SonTransObjects += new SonObjectZoom(StartZoom);
        }
    }

    private void SonStartZoom(zoomdir zoom_dir, zoomstate zoom_state, float tstart, float tdelta)
    {
        // Children always receive zoomstate.start here, whatever zoom_state holds.
        if (SonTransObjects != null)
            SonTransObjects(zoom_dir, zoomstate.start, tstart, tdelta);
    }

    private void SonStopZoom()
    {
        if (SonTransObjects != null)
            SonTransObjects(zoomdir.zoom_none, zoomstate.stop, -1.0f, -1.0f);
    }

    private void SetVisible(bool b, bool force = false)
    {
        // Skips the visibility call when nothing changes; force makes it run anyway.
        if (isVisible == b && !force)
            return;

        Common.SetObjectVisible(transform, b);
        isVisible = b;
        return;
    }


    // Update is called once per frame
    void Update()
    {
        UpdateZoom();
    }

    private void StartZoom(zoomdir zoom_dir, zoomstate zoom_state, float tstart, float tdelta)
    {
        switch (zoom_state)
        {
            case zoomstate.start:
                // A start that arrives while a zoom is running is ignored, and that zoom keeps its
                // direction.
                if (zstate == zoomstate.start)
                    return;
                else if (zstate == zoomstate.stop)
                {
                    zstate = zoomstate.start;
                    ztime = 0.0f;
                    // ztime always restarts at 0, so tstart only shortens the step count. For
                    // example, tstart 0.5 and tdelta 0.05 give a step of 0.1, which takes ten
                    // frames. tstart must stay below 1 for the step to be positive and finite.
                    zdeltat = tdelta / (1.0f - tstart);
                    if (zoom_dir == zoomdir.zoom_in)
                        SonStartZoom(zoomdir.zoom_out, zoom_state, tstart, tdelta);
                    else
                        SonStartZoom(zoomdir.zoom_in, zoom_state, tstart, tdelta);
                }
                else
                    Debug.LogError("Unknown zoomstate");
                break;
            case zoomstate.stop:
                if (zstate == zoomstate.stop)
                    return;
                else if (zstate == zoomstate.start)
                {
                    // Stopping leaves the scale wherever it was mid-transition and does not snap
                    // it to an end value.
                    zstate = zoomstate.stop;
                    ztime = 0.0f;
                    SonStopZoom();
                }
                else
                    Debug.LogError("Unknown zoomstate");
                break;
            default:
                Debug.LogError("Unknown zoomstate");
                break;
        }

        // Reached only when the state actually changed; a stop forwarded from a parent sets
        // zoom_none here.
        zdir = zoom_dir;
    }

    private void UpdateZoom()
    {
        if (zstate == zoomstate.stop)
            return;

        // The step is added once per frame, not scaled by frame time, so the duration depends on
        // frame rate.
        ztime = ztime + zdeltat;
        if (ztime >= 1.0f)
        {
            ztime = 0.0f;
            if (zdir == zoomdir.zoom_in)
                scalenow = bigscale;
            else if (zdir == zoomdir.zoom_out)
                scalenow = smallscale;
            else
                Debug.LogError("Unknown zoomdir");
            transform.localScale = Vector3.one * scalenow;
            SetVisible(scalenow >= visiblescale);
            zstate = zoomstate.stop;
            zdir = zoomdir.zoom_none;
            return;
        }
        else
        {
            switch (zdir)
            {
                case zoomdir.zoom_in:
                    // Linear interpolation. With smallscale 1, bigscale 3 and ztime 0.4, the scale
                    // is 1.8.
                    scalenow = smallscale + (bigscale - smallscale) * ztime;
                    break;
                    
                case zoomdir.zoom_out:
                    scalenow = bigscale - (bigscale - smallscale) * ztime;
                    break;
                default:
                    Debug.LogError("wrong zdir");
                    break;
            }

            transform.localScale = Vector3.one * scalenow;
            // SetVisible is called only when the threshold is crossed.
            if (isVisible && scalenow < visiblescale)
                SetVisible(false);
            else if (!isVisible && scalenow >= visiblescale)
                SetVisible(true);
        }
    }
}
