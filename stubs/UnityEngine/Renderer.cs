// Stand-in for the Unity engine: renderers and their materials; material gives this renderer its own copy on first use.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        Material m_Material;
        bool m_OwnsMaterial;

        public Material sharedMaterial
        {
            get => m_Material;
            set
            {
                m_Material = value;
                m_OwnsMaterial = false;
            }
        }

        public Material material
        {
            get
            {
                if (!m_OwnsMaterial && m_Material != null)
                {
                    Material instance = new Material(m_Material);
                    instance.name = m_Material.name + " (Instance)";
                    m_Material = instance;
                    m_OwnsMaterial = true;
                }
                return m_Material;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
