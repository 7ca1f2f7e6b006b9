// Stands in for UnityEngine.MeshFilter: holds the mesh of a GameObject. Reading 'mesh' hands out this
// filter's own mesh: a new one when there is none, a copy when the mesh is shared, as Unity does.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh => m_Mesh;

        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh { owner = this };
                else if (m_Mesh.owner != this)
                {
                    m_Mesh = m_Mesh.Duplicate(m_Mesh.name + " Instance");
                    m_Mesh.owner = this;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                if (value != null) value.owner = this;
            }
        }
    }
}
