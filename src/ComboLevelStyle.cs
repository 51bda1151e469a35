/*
 * A ScriptableObject asset bundling the font, colour, gradient preset and material for styling a
 * TextMeshPro text.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
[CreateAssetMenu(fileName = "ComboLevelStyle", menuName = "Custom/ComboLevelStyle")]
public class ComboLevelStyle : ScriptableObject
{
    public TMP_FontAsset fontAsset;
    public Color textColor;
    public TMP_ColorGradient textGradientPreset;
    public Material textMat;
}
