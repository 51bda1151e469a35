using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI {
    /// <summary>
    /// Widens its LayoutElement by a fixed step for each digit of the resource value beyond a
    /// boundary, animating the change.
    /// </summary>
    public class SizeChanger : MonoBehaviour {

        [SerializeField] private float widthOffset = 30f;
        [SerializeField] private int digitsCountOffsetBoundary = 4;
        [SerializeField] private float sizeChangeTime = 0.5f;

        private ResourceTextField resourceTextField;
        private RectTransform resourceTextFieldRect;

        private LayoutElement layoutElement;

        float initialWidth;

        private void Awake() {
            layoutElement = GetComponent<LayoutElement>();
            // The width set in the layout is the base; every later width is this plus an offset,
            // so offsets never accumulate.
            initialWidth = layoutElement.preferredWidth;

            resourceTextField = gameObject.GetComponentInChildren<ResourceTextField>();

            if (resourceTextField != null) {
                resourceTextField.OnValueChanged += ChangeSize;
                resourceTextFieldRect = resourceTextField.gameObject.GetComponent<RectTransform>();
            }
            else {
                Debug.Log("<color=red>ERROR.</color> ResourceTextField is not found");
            }
        }

        /// <summary>
        /// Counts digits by dividing by ten while the quotient stays at or above 1. With a boundary
        /// of 4 and offset 30, a value of 123456 has 6 digits and gives base plus 60.
        /// </summary>
        private void ChangeSize(int value) {
            int digitsCount = 1;

            float div = value;
            // An exact power of ten counts its full digits, so 10000 counts as 5 digits and 9999
            // as 4.
            while (div / 10f >= 1f) {
                div /= 10f;
                digitsCount++;
            }

            float currentWidthOffset = (digitsCount > digitsCountOffsetBoundary) ? (digitsCount - digitsCountOffsetBoundary) * widthOffset : 0f;
            float newWidth = initialWidth + currentWidthOffset;

            //Change real size
            StartCoroutine(StartChangeSize(newWidth));
        }

        /// <summary>
        /// Lerps from the current width rather than the base, so a change arriving mid-animation
        /// starts from where the last one left off.
        /// </summary>
        private IEnumerator StartChangeSize(float targetWidth) {
            float startWidth = layoutElement.preferredWidth;
            float timeLeft = sizeChangeTime;
            float offset = 0f;

            while (timeLeft > 0f) {
                // Unscaled time keeps the resize running while the game is paused or time-scaled.
                timeLeft -= Time.unscaledDeltaTime;
                offset = Mathf.Clamp01(1f - (timeLeft / sizeChangeTime));
                layoutElement.preferredWidth = Mathf.Lerp(startWidth, targetWidth, offset);
                yield return null;
            }

            // Snaps to the exact target because the last frame may stop just short of it.
            layoutElement.preferredWidth = targetWidth;
        }
    }
}
