/*
 * Shows one resource count from PlayerDataManager in a TextMeshPro field. On enable it shows the
 * current count at once. After that, each change runs a short count-up animation with a vertical
 * squash that settles back to normal scale, and a new change stops any animation still running.
 * Count changes are re-published through OnValueChanged.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class ResourceTextField : MonoBehaviour
    {
        [SerializeField]
        private ResourceType resourceToDisplay;
        [SerializeField]
        private int stepCount = 40;
        [SerializeField]
        private float scaleOffsetY = 1.5f;


        public event Action<int> OnValueChanged = (a) => { };

        private TextMeshProUGUI myTextField;
        private int _count;
        /// <summary>
        /// The setter raises OnValueChanged only when the value actually differs.
        /// </summary>
        public int Count
        {
            get { return _count; }
            private set
            {
                if (_count == value) return;

                _count = value;
                OnValueChanged(_count);
            }
        }

        private Coroutine changeResourceCoroutine;

        void Awake()
        {
            myTextField = GetComponent<TextMeshProUGUI>();
         }

        /// <summary>
        /// A negative count leaves the text as it was.
        /// </summary>
        private void OnEnable()
        {
            PlayerDataManager.OnResourceChange += ChangeCount;
            Count = PlayerDataManager.Instance.GetResourceCount(resourceToDisplay);
            transform.localScale = Vector3.one;
            if (Count >= 0)
            {
                myTextField.text = TextFormater.NumberFormat(Count, 0);
            }

        }

        private void OnDisable()
        {
            PlayerDataManager.OnResourceChange -= ChangeCount;
        }

        /// <summary>
        /// A new animation starts from Count, which the stopped run had already set to its target,
        /// so an interrupted animation jumps to the last target before counting toward the new one.
        /// </summary>
        private void ChangeCount(ResourceType type, int value)
        {
            if (type == resourceToDisplay)
            {
                if (changeResourceCoroutine != null)
                {
                    StopCoroutine(changeResourceCoroutine);
                }
                changeResourceCoroutine = StartCoroutine(StartChangeResource(value));
            }

        }

        IEnumerator StartChangeResource(int newValue)
        {

            int currentValue = Count;
            int startValue = Count;
            // Count is set to the target at the start, so OnValueChanged listeners get the final
            // value before the animation plays.
            Count = newValue;

            Vector3 startScaleValue = new Vector3(1, scaleOffsetY, 1);
            float step = stepCount;
            float offset = 0;
            // The loop runs stepCount + 1 frames. With 40 steps, offset goes from 0.025 up to
            // 1.025, and both Lerp calls clamp it to 1 on the last frame. The (int) cast truncates
            // the displayed values in between.
            while (step >= 0)
            {
                step--;
                offset = 1 - step / stepCount;
                currentValue = (int)Mathf.Lerp(startValue, newValue, offset);
                transform.localScale = Vector3.Lerp(startScaleValue, Vector3.one, offset);
                myTextField.text = TextFormater.NumberFormat(currentValue, 0);
                yield return null;
            }

            // Snaps to the exact final scale and value once the loop ends.
            transform.localScale = Vector3.one;
            myTextField.text = TextFormater.NumberFormat(newValue, 0);

        }

    }
}
