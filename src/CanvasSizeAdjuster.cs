/*
 * At Start, compares the screen's aspect ratio with the CanvasScaler's reference resolution and
 * matches height on wider screens, width otherwise.
 */
using Drasarex.MB.Data;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class CanvasSizeAdjuster : MonoBehaviour
{
    private CanvasScaler myCanvasScaler;
    private float refWidth;
    private float refHeight;

    private void Start() {
        myCanvasScaler = GetComponent<CanvasScaler>();

        refWidth = myCanvasScaler.referenceResolution.x;
        refHeight = myCanvasScaler.referenceResolution.y;

        // E.g. reference 1080×1920 (0.5625) on a 1920×1080 screen (1.78) is wider, so match
        // becomes 1.
        if (((float)Screen.width / (float)Screen.height) > (refWidth / refHeight))
        {
            myCanvasScaler.matchWidthOrHeight = 1;
        }
        else
        {
            myCanvasScaler.matchWidthOrHeight = 0;
        }
    }

}
