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
            // Accepts any length here, unlike Unity, which logs an error when the array size
            // differs from the vertex count.
            set { m_normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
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
