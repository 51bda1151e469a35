/*
 * Drains the Image fill from 1 toward 0 over a given number of seconds and raises OnTimerEnd when
 * time runs out. Init picks one of two drivers. The first is a per-frame coroutine using scaled or
 * unscaled delta time. The second, with everySecondUpdate, takes one-second steps on each
 * Clock.OnTick. While enabled, RetryWindow's skip event ends the count at once, and its ad-watch
 * event freezes the per-frame count until the next Init.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Core;
using Unity.Notifications.Android;

namespace Drasarex.MB.UI
{
	[RequireComponent(typeof(Image))]
	public class ReverseGraphicsTimer : MonoBehaviour
	{
		public event Action OnTimerEnd = () => { };

		[SerializeField]
		private bool isUnscaled = false;
		[SerializeField]
		private bool everySecondUpdate = false;

		private Image timerImage;
		private float countdownTime;
		private float startCountdownValue;
		private Coroutine everyFrameUpdateCoroutine;
		private bool suspendTimer = false;

		private bool IsTimerEnd => countdownTime <= 0;

		/// <summary>
		/// Resets both the remaining time and the starting time, so the fill is measured against
		/// this call's value. A zero or negative time hides the image at once.
		/// </summary>
		public void Init(float countdownTime)
		{
			this.countdownTime = countdownTime;
			startCountdownValue = countdownTime;
			suspendTimer = false;
			if (timerImage == null)
			{
				timerImage = gameObject.GetComponent<Image>();
			}
			timerImage.enabled = !IsTimerEnd;
			if (everySecondUpdate)
			{
				// Removing before adding keeps a single tick subscription across repeated Init
				// calls; a running coroutine is likewise stopped before a new one starts.
				Clock.OnTick -= EverySecondUpdate;
				Clock.OnTick += EverySecondUpdate;
			}
			else
			{
				if (everyFrameUpdateCoroutine != null)
				{
					StopCoroutine(everyFrameUpdateCoroutine);
				}
				everyFrameUpdateCoroutine = StartCoroutine(StartEveryFrameUpdate());
			}
		}

		private void OnEnable()
		{
			RetryWindow.OnTapToSkip += OnSkip;
			RetryWindow.OnAdWatchStart += PauseTimer;
		}

		private void OnDisable()
		{
			StopAllCoroutines();
			if (everySecondUpdate)
			{
				Clock.OnTick -= EverySecondUpdate;
			}
			RetryWindow.OnTapToSkip -= OnSkip;
			RetryWindow.OnAdWatchStart -= PauseTimer;
		}

		private void OnSkip()
		{
			// Only the remaining time is zeroed; the active driver sees it on its next frame or
			// tick and fires OnTimerEnd.
			countdownTime = 0;
		}

		private void EverySecondUpdate()
		{
			// Example: Init(3) ticks 3 to 2, 1 and 0, with fill 0.67, 0.33 and 0. The fourth tick
			// sees the end, fires OnTimerEnd and unsubscribes.
			if (IsTimerEnd)
			{
				OnTimerEnd.Invoke();
				timerImage.enabled = false;
				if (everySecondUpdate)
				{
					Clock.OnTick -= EverySecondUpdate;
				}
			}
			else
			{
				countdownTime--;
				timerImage.fillAmount = Mathf.Clamp01(countdownTime / startCountdownValue);
			}
		}

		/// <summary>
		/// Stops either driver without raising OnTimerEnd or changing the fill.
		/// </summary>
		public void StopTimer()
		{
			if (everyFrameUpdateCoroutine != null)
			{
				StopCoroutine(everyFrameUpdateCoroutine);
				everyFrameUpdateCoroutine = null;
			}
			if (everySecondUpdate)
			{
				Clock.OnTick -= EverySecondUpdate;
			}
		}

		private IEnumerator StartEveryFrameUpdate()
		{
			while (!IsTimerEnd)
			{
				float timeReduction = isUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
				// While suspended the time holds; the next Init clears the flag.
				countdownTime = suspendTimer ? countdownTime : countdownTime - timeReduction;
				timerImage.fillAmount = Mathf.Clamp01(countdownTime / startCountdownValue);
				yield return null;
			}
			// The fill may already be near zero; it is set exactly to 0 after the loop, and the
			// event fires once.
			timerImage.fillAmount = 0;
			OnTimerEnd.Invoke();
		}

		private void PauseTimer()
		{
			suspendTimer = true;
		}

		private void ResumeTimer()
		{
			suspendTimer = false;
		}
	}
}
