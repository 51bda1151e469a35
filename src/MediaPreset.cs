/*
 * A ScriptableObject asset holding five colours, made from the Custom/MediaPreset menu.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "MediaPreset", menuName = "Custom/MediaPreset")]
public class MediaPreset : ScriptableObject
{
    public Color deadZoneColor;
    public Color blocksMaterial;
    public Color destructableMaterial;
    public Color backgroundUpper;
    public Color backgroundLower;
}
