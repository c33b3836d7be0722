// Stand-in for Unity's Mesh (UnityEngine): vertex, normal, uv and triangle arrays and their bounds; nothing is drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        Vector3[] m_normals = new Vector3[0];
        Vector2[] m_uv = new Vector2[0];
        Color[] m_colors = new Color[0];
        int[] m_triangles = new int[0];
        Bounds m_bounds;

        public Mesh()
        {
            name = "";
        }

        // Arrays are copied in and out, as Unity does.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set
            {
                m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
                RecalculateBounds();
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_normals.Clone(); }
            set { m_normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_uv.Clone(); }
            set { m_uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
        }

        public Color[] colors
        {
            get { return (Color[])m_colors.Clone(); }
            set { m_colors = value != null ? (Color[])value.Clone() : new Color[0]; }
        }

        public int[] triangles
        {
            get { return (int[])m_triangles.Clone(); }
            set { m_triangles = value != null ? (int[])value.Clone() : new int[0]; }
        }

        public int vertexCount
        {
            get { return m_vertices.Length; }
        }

        public Bounds bounds
        {
            get { return m_bounds; }
            set { m_bounds = value; }
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                m_bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = m_vertices[0], max = m_vertices[0];
            for (int i = 1; i < m_vertices.Length; i++)
            {
                min = Vector3.Min(min, m_vertices[i]);
                max = Vector3.Max(max, m_vertices[i]);
            }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            m_bounds = b;
        }

        // Face normals of the triangles, averaged per vertex.
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_vertices.Length];
            for (int t = 0; t + 2 < m_triangles.Length; t += 3)
            {
                int a = m_triangles[t], b = m_triangles[t + 1], c = m_triangles[t + 2];
                Vector3 face = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++)
                n[i] = n[i].normalized;
            m_normals = n;
        }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_normals = new Vector3[0];
            m_uv = new Vector2[0];
            m_colors = new Color[0];
            m_triangles = new int[0];
            m_bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        protected internal override void OnCloned()
        {
            m_vertices = (Vector3[])m_vertices.Clone();
            m_normals = (Vector3[])m_normals.Clone();
            m_uv = (Vector2[])m_uv.Clone();
            m_colors = (Color[])m_colors.Clone();
            m_triangles = (int[])m_triangles.Clone();
        }
    }
}
