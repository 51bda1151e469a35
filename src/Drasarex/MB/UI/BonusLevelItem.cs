/*
 * Draws one level marker of a bonus: the duration for that level, a glow when the level is next to
 * buy, and a color chosen by status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Data;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
	public class BonusLevelItem : MonoBehaviour
	{
		[SerializeField]
		private Image statusImage;
		[SerializeField]
		private List<Color> statusColors = new List<Color>();
		[SerializeField]
		private Image glowImage;
		[SerializeField]
		private TextMeshProUGUI durationText;

		public void Init(BonusUpgradeStatus status, BonusData bonusData, int currentBonusLevel)
		{
			// The level index selects the BonusTime entry. LeapZone values are shown as plain
			// numbers, and every other bonus gets an "s" suffix.
			switch((SpecialZoneType)bonusData.BonusID)
			{
				case SpecialZoneType.LeapZone:
					durationText.text = String.Format("{0}", bonusData.BonusTime[currentBonusLevel].ToString());
					break;
				default:
					durationText.text = String.Format("{0}s", bonusData.BonusTime[currentBonusLevel].ToString());
					break;
			}
			glowImage.enabled = (status == BonusUpgradeStatus.Available);
			// Only Unavailable levels hide their duration; Reached and Available levels show it.
			durationText.enabled = !(status == BonusUpgradeStatus.Unavailable);
			// The status enum value is used as the list index, so statusColors needs one entry per
			// status in enum order.
			statusImage.color = statusColors[(int)status];
		}
	}
}
