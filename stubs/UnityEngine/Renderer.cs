// Stand-in for Unity's renderers, mesh filter and LOD group (UnityEngine): visibility switches, materials
// (an instance copied on first get of .material) and world bounds; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_enabled = true;
        bool m_castShadows = true;
        bool m_receiveShadows = true;
        Material[] m_materials = new Material[0];
        bool m_instanced;                       // m_materials hold this renderer's own copies
        Bounds m_localBounds = new Bounds(Vector3.zero, Vector3.one);

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool castShadows
        {
            get { return m_castShadows; }
            set { m_castShadows = value; }
        }

        public bool receiveShadows
        {
            get { return m_receiveShadows; }
            set { m_receiveShadows = value; }
        }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                if (m_materials.Length == 0)
                    m_materials = new Material[1];
                m_materials[0] = value;
            }
        }

        // First get makes copies of the shared materials that belong to this renderer only (named "<name> (Instance)").
        public Material material
        {
            get
            {
                Instance();
                return m_materials.Length > 0 ? m_materials[0] : null;
            }
            set
            {
                // Assigning sets the material as is; later gets return it without copying again.
                if (m_materials.Length == 0)
                    m_materials = new Material[1];
                m_materials[0] = value;
                m_instanced = true;
            }
        }

        void Instance()
        {
            if (m_instanced)
                return;
            m_instanced = true;
            for (int i = 0; i < m_materials.Length; i++)
            {
                Material m = m_materials[i];
                if (m == null)
                    continue;
                Material copy = new Material(m);
                copy.name = m.name.EndsWith(" (Instance)") ? m.name : m.name + " (Instance)";
                m_materials[i] = copy;
            }
        }

        // Host setter (not Unity's): the size of the drawn geometry in local space when there is no MeshFilter
        // mesh (default: a unit cube around the pivot, as Unity's cube).
        public Bounds localBounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                if (mf != null && mf.sharedMesh != null)
                    return mf.sharedMesh.bounds;
                return m_localBounds;
            }
            set { m_localBounds = value; }
        }

        // World-space axis-aligned box around the geometry.
        public Bounds bounds
        {
            get { return TransformBounds(transform, localBounds); }
        }

        internal static Bounds TransformBounds(Transform t, Bounds local)
        {
            Vector3 c = local.center, e = local.extents;
            Vector3 first = t.TransformPoint(c - e);
            Vector3 min = first, max = first;
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    (i & 1) != 0 ? c.x + e.x : c.x - e.x,
                    (i & 2) != 0 ? c.y + e.y : c.y - e.y,
                    (i & 4) != 0 ? c.z + e.z : c.z - e.z);
                Vector3 p = t.TransformPoint(corner);
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }

        protected internal override void OnCloned()
        {
            // A clone shares the source's shared materials; instanced materials are copied for the clone.
            m_materials = (Material[])m_materials.Clone();
            if (m_instanced)
            {
                for (int i = 0; i < m_materials.Length; i++)
                {
                    if (m_materials[i] != null)
                        m_materials[i] = new Material(m_materials[i]);
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    // A 3D text label: only its text.
    public class TextMesh : Component
    {
        public string text = "";
    }

    public class TrailRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        Mesh m_sharedMesh;
        bool m_instanced;

        public Mesh sharedMesh
        {
            get { return m_sharedMesh; }
            set
            {
                m_sharedMesh = value;
                m_instanced = false;
            }
        }

        protected internal override void OnCloned()
        {
            if (m_instanced && m_sharedMesh != null)
                m_sharedMesh = Object.Instantiate(m_sharedMesh);
        }
    }

    // Level-of-detail group: holds the forced level (-1 = automatic); nothing chooses levels without rendering.
    public class LODGroup : Component
    {
        int m_forcedLevel = -1;
        int m_lodCount = 3;

        public int lodCount
        {
            get { return m_lodCount; }
            set { m_lodCount = value; }
        }

        // Host-readable (not Unity): the level set by ForceLOD, -1 when automatic.
        public int forcedLevel
        {
            get { return m_forcedLevel; }
        }

        public void ForceLOD(int index)
        {
            m_forcedLevel = index;
        }
    }
}
