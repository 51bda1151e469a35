/*
 * Shows one timed bonus as an icon plus a countdown; Init activates the item and starts the timer,
 * and when it runs out the item reports its SpecialZoneType to the caller and hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Data;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
    public class BonusCounterItem: MonoBehaviour
    {
        [SerializeField]
        private Image bonusImage = null;
        [SerializeField]
        private TextMeshProUGUI bonusCounterText = null;

        public SpecialZoneType CounterType { get; private set; }


        private Coroutine counterCoroutine;

        public void Init(SpecialZoneType type, float counterValue, System.Action<SpecialZoneType> OnTimerEnd) {
            // Activated first because a coroutine cannot be started on an inactive GameObject.
            gameObject.SetActive(true);
            CounterType = type;
            bonusImage.sprite = UIManager.Instance.GetBonusItemSprite(CounterType);
            // Re-initialising a running item stops the old countdown so only one timer drives the
            // text.
            if (counterCoroutine != null) {
                StopCoroutine(counterCoroutine);
            }
            counterCoroutine = StartCoroutine(StartCounter(counterValue, OnTimerEnd));
        }


        private IEnumerator StartCounter(float timeCount, System.Action<SpecialZoneType> OnTimerEnd) {
            var targetTime = Time.time + timeCount;
            while(targetTime - Time.time > 0) {
                // Remaining seconds with one decimal, e.g. 2.36 shows as "2.4".
                bonusCounterText.text = (targetTime - Time.time).ToString("F1");
                yield return null;

            }
            OnTimerEnd?.Invoke(CounterType);
            counterCoroutine = null;
            gameObject.SetActive(false);
        }
    }
}
