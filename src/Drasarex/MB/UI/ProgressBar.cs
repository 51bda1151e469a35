/*
 * Drives a loading bar whose progress is split into equal parts, one per loaded item. Activate
 * shows the bar empty and hides the percentage text. The first UpdateProgress after that fixes the
 * part size, shows the text and starts a looping dots animation. Deactivate stops the animation
 * and clears the part size so the next run starts fresh.
 */
using System.Collections;
using Drasarex.MB.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private float dotUpdateInterval = 0.5f;

        [SerializeField] private Image           progressFiller;
        [SerializeField] private TextMeshProUGUI progressValue;
        [SerializeField] private TextMeshProUGUI loadingText;
        [SerializeField] private TextMeshProUGUI loadingTextDots;
        [SerializeField] private TextMeshProUGUI loadingContentText;
        [SerializeField] private GameObject      progressTextHolder;
        [SerializeField] private GameObject      progressHolder;

        /// <summary>
        /// Null means no progress has been reported since Activate or Deactivate; once set, later
        /// indexCount values are ignored.
        /// </summary>
        private float? maxPartBound = null;
        
        public void Activate()
        {
            progressHolder.SetActive(true);
            progressFiller.fillAmount = 0f;
            progressTextHolder.SetActive(false);
            loadingText.text = DB.Localize(Google2u.LocalizationData.rowIds.ID_LOADING);
        }

        public void Deactivate()
        {
            StopAllCoroutines();
            maxPartBound = null;
            progressHolder.SetActive(false);
        }

        public void UpdateProgress(string loadingContent, float value, int currentIndex, int indexCount)
        {
            if (maxPartBound == null)
            {
                maxPartBound = 1f / indexCount;
                progressTextHolder.SetActive(true);
                StartCoroutine(StartAddingDots());
            }
            
            // currentIndex is 1-based: with indexCount 4, currentIndex 2 and value 0.4, the fill
            // is 0.25 + 0.1 = 0.35, shown as 35%. Clamp01 keeps out-of-range input within the bar.
            progressFiller.fillAmount = Mathf.Clamp01((currentIndex - 1) * maxPartBound.Value + value * maxPartBound.Value);
            // The "##0" format drops leading zeros but keeps one, so a fill of 0 prints "0%".
            progressValue.text = string.Format("{0:##0}%", progressFiller.fillAmount * 100);
            loadingContentText.text = loadingContent;
        }

        private IEnumerator StartAddingDots()
        {
            int dotIndex = 0;
            while (true)
            {
                switch (dotIndex)
                {
                    case 0:
                        loadingTextDots.text = "";
                        break;
                    case 1:
                        loadingTextDots.text = ".";
                        break;
                    case 2:
                        loadingTextDots.text = "..";
                        break;
                    case 3:
                        loadingTextDots.text = "...";
                        break;
                }
                dotIndex++;
                // Repeat wraps the index back to 0 after 3, so the text cycles through zero to
                // three dots.
                dotIndex = (int)Mathf.Repeat(dotIndex, 4);
                yield return WaitFor.GetWaitForSecond(dotUpdateInterval);
            }
        }
    }
}
