/*
 * Shows short notification texts through a TextMeshPro field animated by the TextScaler on the
 * same object. Each public Play method hands one serialized NotificationItem's text and material
 * to PlayNotification, which swaps the field's shared material and asks the TextScaler to pop the
 * text; every call here passes changeLevel false.
 */
using UnityEngine;
using TMPro;

public class GameNotifications : MonoBehaviour
{
    public static GameNotifications Instance { get; private set; }
    [SerializeField] private Material defaultTextMaterial;
    [SerializeField] private TextMeshProUGUI notificationField;
    private TextScaler notificationScale;

    [SerializeField] private NotificationItem  slowdownNotification;
    [SerializeField] private NotificationItem  inverseNotification;
    [SerializeField] private NotificationItem  multiplyNotification;
    [SerializeField] private NotificationItem  destructableNotification;
    [SerializeField] private NotificationItem  perfectNotification;

    private void Awake()
    {
        // Destroy is deferred, so a duplicate still runs the GetComponent below.
        if (Instance == null) Instance = this;
        else Destroy(gameObject);

        // Without a TextScaler beside notificationField, notificationScale stays null and every
        // Play call fails.
        notificationScale = notificationField.GetComponent<TextScaler>();
    }

    private void PlayNotification(string text, Material textMat, bool changeLevel) {
        // Set before scaling so the new material shows from the pop's first frame.
        notificationField.fontSharedMaterial = textMat;
        notificationScale.ScaleText(text, changeLevel);
    }

    public void PlayInverseNotification() {
        PlayNotification(inverseNotification.notificationText, inverseNotification.textMaterial, false);
    }

    public void PlaySlowDownNotification() {
        PlayNotification(slowdownNotification.notificationText, slowdownNotification.textMaterial, false);
    }

    public void PlayMultiplyNotification() {
        PlayNotification(multiplyNotification.notificationText, multiplyNotification.textMaterial, false);
    }

    public void PlayDestructableNotification() {
        PlayNotification(destructableNotification.notificationText, destructableNotification.textMaterial, false);
    }

    public void PlayPerfectNotification() {
        PlayNotification(perfectNotification.notificationText, perfectNotification.textMaterial, false);
    }
}
