// Stand-in for TextMeshPro (TMPro): text components and assets that render nothing and hold the text, font, material and gradient the code sets.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] private TMP_FontAsset m_fontAsset;
        [SerializeField] private Material m_sharedMaterial;
        [SerializeField] private bool m_enableVertexGradient;
        [SerializeField] private TMP_ColorGradient m_fontColorGradientPreset;

        public virtual string text { get => m_text; set => m_text = value; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public virtual Material fontSharedMaterial { get => m_sharedMaterial; set => m_sharedMaterial = value; }
        public bool enableVertexGradient { get => m_enableVertexGradient; set => m_enableVertexGradient = value; }
        public TMP_ColorGradient colorGradientPreset { get => m_fontColorGradientPreset; set => m_fontColorGradientPreset = value; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        [SerializeField] protected string m_Text = "";

        public string text { get => m_Text; set => m_Text = value; }
    }

    public static class ShaderUtilities
    {
        /// <summary>The shader property id of the text underlay colour (a fixed id; the Material stand-in keys on it).</summary>
        public static int ID_UnderlayColor = 1;
    }

    public abstract class TMP_Asset : ScriptableObject
    {
    }

    public class TMP_FontAsset : TMP_Asset
    {
    }

    public class TMP_ColorGradient : ScriptableObject
    {
    }
}
