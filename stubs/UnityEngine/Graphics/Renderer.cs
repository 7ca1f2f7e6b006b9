// Stands in for UnityEngine.Renderer and MeshRenderer: the material and render settings of an
// object; reading 'material' hands out this renderer's own copy, as Unity does. Only a line
// renderer is drawn (see Camera.Render).
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public bool receiveShadows { get; set; }

        public Material material
        {
            get
            {
                if (m_Material != null && m_Material.owner != this)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)", owner = this };
                }
                return m_Material;
            }
            set => m_Material = value;
        }
    }

    public sealed class MeshRenderer : Renderer { }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off }
}
