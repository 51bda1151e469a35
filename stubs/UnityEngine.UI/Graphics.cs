// Stand-in for UnityEngine.UI graphics (Graphic, MaskableGraphic, Image, Mask): they draw nothing and hold the colour, material, sprite and fill the code sets.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        private static Material s_DefaultUI;

        /// <summary>The shared material a graphic without its own material uses, so material is never null, as in Unity.</summary>
        public static Material defaultGraphicMaterial => s_DefaultUI ??= new Material();
        public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set => m_Material = value; }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        /// <summary>Filled: drawn in part, as fillAmount says.</summary>
        public Type type { get => m_Type; set => m_Type = value; }
        /// <summary>Kept between 0 and 1, as in Unity.</summary>
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public bool fillClockwise { get => m_FillClockwise; set => m_FillClockwise = value; }
        public int fillOrigin { get => m_FillOrigin; set => m_FillOrigin = value; }
    }

    public class Mask : UIBehaviour
    {
    }
}
