/*
 * Copies the vertical scroll position between a Slider and a ScrollRect, one direction per method.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderRectMove : MonoBehaviour
{
    public Slider slider;
    public ScrollRect scrollRect;

    public void OnChangeScrollPos() {
        scrollRect.verticalNormalizedPosition = slider.value;
    }

    public void OnChangeRectPos() {
        slider.value = scrollRect.verticalNormalizedPosition;
    }
}
