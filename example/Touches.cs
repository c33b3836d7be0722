using UnityEngine;

/// <summary>
/// Sets the UI layer's touches (SwfInput) in screen pixels, frame by frame, as a finger on the device would.
/// </summary>
public static class Touches
{
    static Vector2[] s_held = new Vector2[0];

    static Touch Make(int finger, Vector2 pos, Vector2 delta, TouchPhase phase)
    {
        Touch t = new Touch();
        t.fingerId = finger;
        t.position = pos;
        t.deltaPosition = delta;
        t.deltaTime = EngineHost.FixedStep;
        t.tapCount = 1;
        t.phase = phase;
        return t;
    }

    static void Set(Vector2[] from, Vector2[] to, TouchPhase phase)
    {
        Touch[] touches = new Touch[to.Length];
        for (int i = 0; i < to.Length; i++)
            touches[i] = Make(i, to[i], from.Length > i ? to[i] - from[i] : Vector2.zero, phase);
        SwfInput.SetTouches(touches);
        EngineHost.Frame();
        s_held = to;
    }

    /// <summary>
    /// Puts fingers down (one frame Began), then keeps them held (Stationary).
    /// </summary>
    static void Down(Vector2[] at)
    {
        Set(at, at, TouchPhase.Began);
    }

    static void Move(Vector2[] from, Vector2[] to, int steps)
    {
        for (int s = 1; s <= steps; s++)
        {
            Vector2[] now = new Vector2[to.Length];
            for (int i = 0; i < to.Length; i++)
                now[i] = Vector2.Lerp(from[i], to[i], (float)s / steps);
            Set(s_held, now, TouchPhase.Moved);
        }
    }

    public static void Touch(float x, float y)
    {
        Down(new[] { new Vector2(x, y) });
        Set(s_held, s_held, TouchPhase.Stationary);
    }

    public static void Release()
    {
        if (s_held.Length > 0)
            Set(s_held, s_held, TouchPhase.Ended);
        SwfInput.SetTouches();
        s_held = new Vector2[0];
        EngineHost.Frame();
    }

    public static void Drag(float x1, float y1, float x2, float y2, int steps)
    {
        Vector2[] from = { new Vector2(x1, y1) };
        Down(from);
        Move(from, new[] { new Vector2(x2, y2) }, steps);
        Release();
    }

    /// <summary>
    /// Two fingers on a horizontal line through (cx, cy), from d1 to d2 pixels apart.
    /// </summary>
    public static void Pinch(float cx, float cy, float d1, float d2, int steps)
    {
        Vector2[] from = { new Vector2(cx - d1 / 2, cy), new Vector2(cx + d1 / 2, cy) };
        Vector2[] to = { new Vector2(cx - d2 / 2, cy), new Vector2(cx + d2 / 2, cy) };
        Down(from);
        Move(from, to, steps);
        Release();
    }
}
