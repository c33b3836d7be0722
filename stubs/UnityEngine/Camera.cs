// Stand-in for Unity's Camera (UnityEngine): a real perspective (or orthographic) projection between world,
// viewport and screen space; each frame it "renders" (sends OnPreCull/OnPreRender/OnPostRender), draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        float m_fieldOfView = 60f;
        float m_nearClipPlane = 0.3f;
        float m_farClipPlane = 1000f;
        float m_aspect = -1f;               // < 0: from the pixel rect
        int m_cullingMask = -1;
        Rect m_rect = new Rect(0f, 0f, 1f, 1f);
        Color m_backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        CameraClearFlags m_clearFlags = CameraClearFlags.Skybox;
        RenderTexture m_targetTexture;
        int m_renderCount;

        // ---- lookups ----

        // The first enabled camera, on an active object, tagged "MainCamera".
        public static Camera main
        {
            get
            {
                Camera best = null;
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = o as Camera;
                    if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || c.gameObject.tag != "MainCamera")
                        continue;
                    if (best == null)
                        best = c;
                }
                return best;
            }
        }

        static Camera s_current;

        // ---- settings ----

        public float fieldOfView
        {
            get { return m_fieldOfView; }
            set { m_fieldOfView = value; }
        }

        public int cullingMask
        {
            get { return m_cullingMask; }
            set { m_cullingMask = value; }
        }

        public Color backgroundColor
        {
            get { return m_backgroundColor; }
            set { m_backgroundColor = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_targetTexture; }
            set { m_targetTexture = value; }
        }

        // Size of what the camera renders to: its target texture, else the screen.
        float TargetWidth
        {
            get { return m_targetTexture != null ? m_targetTexture.width : Screen.width; }
        }

        float TargetHeight
        {
            get { return m_targetTexture != null ? m_targetTexture.height : Screen.height; }
        }

        public Rect pixelRect
        {
            get
            {
                float w = TargetWidth, h = TargetHeight;
                float x0 = Mathf.Clamp01(m_rect.x), y0 = Mathf.Clamp01(m_rect.y);
                float x1 = Mathf.Clamp01(m_rect.x + m_rect.width), y1 = Mathf.Clamp01(m_rect.y + m_rect.height);
                return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
            }
            set
            {
                float w = TargetWidth, h = TargetHeight;
                m_rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth
        {
            get { return (int)pixelRect.width; }
        }

        public int pixelHeight
        {
            get { return (int)pixelRect.height; }
        }

        public float aspect
        {
            get
            {
                if (m_aspect > 0f)
                    return m_aspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_aspect = value; }
        }

        // ---- matrices ----

        // Camera space is right-handed: the camera looks down -z (Unity's convention). Scale is ignored.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 camToWorld = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * camToWorld.inverse;
            }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                // This is always the perspective matrix built from the field of view, aspect and
                // clip planes, and there is no setter. In Unity a script can assign a custom
                // projectionMatrix.
                return Matrix4x4.Perspective(m_fieldOfView, aspect, m_nearClipPlane, m_farClipPlane);
            }
        }

        // ---- projection ----

        // World point -> (x right, y up, z forward) in the camera's frame, z = distance along the view direction.
        Vector3 ToView(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        Vector3 FromView(Vector3 view)
        {
            return transform.position + transform.rotation * view;
        }

        float TanHalfFov
        {
            get { return Mathf.Tan(m_fieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = ToView(position);
            float t = TanHalfFov;
            float nx = v.x / (v.z * t * aspect);
            float ny = v.y / (v.z * t);
            return new Vector3(nx * 0.5f + 0.5f, ny * 0.5f + 0.5f, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float nx = position.x * 2f - 1f;
            float ny = position.y * 2f - 1f;
            float z = position.z;
            float t = TanHalfFov;
            Vector3 v = new Vector3(nx * z * t * aspect, ny * z * t, z);
            return FromView(v);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float w = r.width != 0f ? r.width : 1f, h = r.height != 0f ? r.height : 1f;
            return new Vector3((position.x - r.x) / w, (position.y - r.y) / h, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        // The ray starts on the near plane and runs away from the camera through the point.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 vp = new Vector3(position.x, position.y, m_nearClipPlane);
            Vector3 origin = ViewportToWorldPoint(vp);
            Vector3 dir = origin - transform.position;
            return new Ray(origin, dir.normalized);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        // ---- rendering ----

        // Renders the camera once now: the camera's scripts get OnPreCull, OnPreRender and OnPostRender.
        public void Render()
        {
            RenderOnce();
        }

        void RenderOnce()
        {
            Camera previous = s_current;
            s_current = this;
            try
            {
                m_renderCount++;
                if (m_targetTexture != null && m_clearFlags != CameraClearFlags.Depth && m_clearFlags != CameraClearFlags.Nothing)
                    m_targetTexture.ClearTo(m_backgroundColor);
                // Only these three messages are sent, in this order, and the culling mask is never
                // applied. Unity also sends OnRenderImage and its other render callbacks to the
                // camera's scripts.
                gameObject.SendMessage("OnPreCull", SendMessageOptions.DontRequireReceiver);
                gameObject.SendMessage("OnPreRender", SendMessageOptions.DontRequireReceiver);
                gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver);
            }
            finally
            {
                s_current = previous;
            }
        }

        // Once a frame, after LateUpdate, while enabled on an active object: the frame's render.
        protected internal override void EngineUpdate()
        {
            RenderOnce();
        }
    }
}
