// Stand-in for the Unity engine: a material's colour and main texture settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        /// <summary>
        /// Unity has no constructor that takes neither a shader nor a source material; materials
        /// made here carry no shader at all.
        /// </summary>
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        /// <summary>The "_Color" property; white until set.</summary>
        public Color color
        {
            get => m_Colors.TryGetValue("_Color", out Color c) ? c : Color.white;
            set => m_Colors["_Color"] = value;
        }

        public Texture mainTexture { get; set; }

        public Vector2 mainTextureOffset { get; set; }

        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        internal override Object CloneAsset() => new Material(this);
    }
}
