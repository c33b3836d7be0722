// Stand-in for the game's touch input under the Flash UI layer (SwfInput, global namespace): the touches are the
// ones the host sets, and the mouse is emulated from the first touch as Unity does on touch devices.
using System.Collections.Generic;
using UnityEngine;

public static class SwfInput
{
    static Touch[] s_touches = new Touch[0];
    static Vector3 s_mousePosition;
    static bool s_wasDown;
    static bool s_upEdge;
    static int s_edgeFrame = -1;
    static float s_scroll;

    // Host API: the touches seen from now on (replacing the previous ones); none = all fingers lifted.
    public static void SetTouches(params Touch[] touches)
    {
        s_touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
        bool down = s_touches.Length > 0;
        if (down)
            s_mousePosition = new Vector3(s_touches[0].position.x, s_touches[0].position.y, 0f);
        if (down && !s_wasDown)
        {
            s_upEdge = false;
        }
        else if (!down && s_wasDown)
        {
            s_upEdge = true;
        }
        s_wasDown = down;
        s_edgeFrame = -1;
    }

    // Host API: lifts every finger without a release edge, and forgets the scroll and mouse position.
    public static void Clear()
    {
        s_touches = new Touch[0];
        s_mousePosition = Vector3.zero;
        s_wasDown = false;
        s_upEdge = false;
        s_edgeFrame = -1;
        s_scroll = 0f;
    }

    public static int touchCount
    {
        get { return s_touches.Length; }
    }

    public static Touch GetTouch(int index)
    {
        if (index < 0 || index >= s_touches.Length)
            throw new System.IndexOutOfRangeException("Index out of bounds.");
        return s_touches[index];
    }

    // The first touch's position (kept after the finger lifts).
    public static Vector3 mousePosition
    {
        get { return s_mousePosition; }
    }

    // Press and release edges last for the first frame that looks at them.
    static void ExpireEdges()
    {
        int frame = Time.frameCount;
        if (s_edgeFrame == -1)
            s_edgeFrame = frame;
        else if (frame != s_edgeFrame)
        {
            s_upEdge = false;
            s_edgeFrame = frame;
        }
    }

    public static bool GetMouseButton(int button)
    {
        return button == 0 && s_touches.Length > 0;
    }

    public static bool GetMouseButtonUp(int button)
    {
        ExpireEdges();
        return button == 0 && s_upEdge;
    }

    // "Mouse X"/"Mouse Y": the first touch's movement in pixels times Unity's default mouse sensitivity (0.1).
    public static float GetAxis(string axisName)
    {
        switch (axisName)
        {
            case "Mouse X":
                return s_touches.Length > 0 ? s_touches[0].deltaPosition.x * 0.1f : 0f;
            case "Mouse Y":
                return s_touches.Length > 0 ? s_touches[0].deltaPosition.y * 0.1f : 0f;
            case "Mouse ScrollWheel":
                return s_scroll;
            default:
                return 0f;
        }
    }
}
