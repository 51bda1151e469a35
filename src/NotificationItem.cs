/*
 * A serializable pairing of a notification's text with a Material for that text.
 */
using UnityEngine;

[System.Serializable]
public struct NotificationItem
{
    public string notificationText;
    public Material textMaterial;
}
