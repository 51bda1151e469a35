/*
 * Shows the time left until a target DateTime as text and raises OnTimerEnd when Clock.CurrentTime
 * reaches it. Init sets the target and draws once. Each Clock.OnTick then refreshes the text until
 * the end, when the text is hidden and the tick handler removed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class ReverseTextTimer : MonoBehaviour
	{
		public event Action OnTimerEnd = () => { };

		private TextMeshProUGUI timerText;
		private DateTime targetTime;

		private bool IsTimerEnd => targetTime <= Clock.CurrentTime;

		public void Init(DateTime targetTime)
		{
			this.targetTime = targetTime;
			if (timerText == null)
			{
				timerText = gameObject.GetComponent<TextMeshProUGUI>();
			}
			SetTimerText();
			timerText.enabled = !IsTimerEnd;
			// Removing before adding keeps one subscription when Init is called again.
			Clock.OnTick -= UpdateTimer;
			Clock.OnTick += UpdateTimer;
		}

		private void OnDisable()
		{
			Clock.OnTick -= UpdateTimer;
		}

		private void UpdateTimer()
		{
			if (IsTimerEnd)
			{
				OnTimerEnd.Invoke();
				timerText.enabled = !IsTimerEnd;
				Clock.OnTick -= UpdateTimer;
			}
			else
			{
				SetTimerText();
			}
		}

		private void SetTimerText()
		{
			// Picks the largest nonzero unit. For example, 1h 5m 3s gives 01h:05m:03s, 4m 9s gives
			// 04m:09s, and anything shorter shows seconds only.
			TimeSpan diffTime = targetTime - Clock.CurrentTime;
			if (diffTime.Hours > 0)
			{
				timerText.text = String.Format("{0:00}h:{1:00}m:{2:00}s", diffTime.Hours, diffTime.Minutes, diffTime.Seconds);
			}
			else if (diffTime.Minutes > 0)
			{
				timerText.text = String.Format("{0:00}m:{1:00}s", diffTime.Minutes, diffTime.Seconds);
			}
			else
			{
				timerText.text = String.Format("{0:00}s", diffTime.Seconds);
			}
		}
	}
}
