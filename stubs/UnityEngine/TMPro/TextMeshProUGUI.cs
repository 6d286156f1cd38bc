// Stand-in for TextMesh Pro: a UI text with style, outline colour and its own font material.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4
    }

    public class TextMeshProUGUI : Graphic
    {
        [SerializeField]
        string m_Text = "";
        [SerializeField]
        FontStyles m_FontStyle;
        [SerializeField]
        Color32 m_OutlineColor = new Color32(0, 0, 0, 255);
        Material m_FontMaterial;

        public string text
        {
            get => m_Text;
            set => m_Text = value;
        }

        public FontStyles fontStyle
        {
            get => m_FontStyle;
            set => m_FontStyle = value;
        }

        public Color32 outlineColor
        {
            get => m_OutlineColor;
            set => m_OutlineColor = value;
        }

        /// <summary>This text's own material instance, made on first use.</summary>
        public Material fontMaterial
        {
            get
            {
                if (m_FontMaterial == null)
                {
                    m_FontMaterial = new Material();
                }
                return m_FontMaterial;
            }
        }
    }
}
