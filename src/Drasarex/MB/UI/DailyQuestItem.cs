/*
 * Shows the current daily quest: its description, progress text and progress bar, all read on Init
 * from PlayerDataManager's DailyQuestData. Subclasses override Init and reuse FillProgress.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using Google2u;

namespace Drasarex.MB.UI
{
	public class DailyQuestItem : MonoBehaviour
	{
		[SerializeField]
		protected TextMeshProUGUI questDescriptionText;
		[SerializeField]
		protected TextMeshProUGUI questProgressText;
		[SerializeField]
		protected Image questProgressFiller;

		protected DailyQuestData currentDailyQuestData;

		public virtual void Init()
		{
			currentDailyQuestData = PlayerDataManager.Instance.DailyQuestData;
			questDescriptionText.text = String.Format(DB.Localize(currentDailyQuestData.Description), currentDailyQuestData.QuestTarget);
			// A completed quest shows its target as progress, so the text reads, for example, 10
			// of 10 whatever progress is stored.
			int questProgress = (currentDailyQuestData.IsCompleted) ? currentDailyQuestData.QuestTarget : currentDailyQuestData.QuestProgress;
			questProgressText.text = String.Format(DB.Localize(currentDailyQuestData.QuestProgressTitle), questProgress, currentDailyQuestData.QuestTarget);
			FillProgress();
		}

		protected void FillProgress()
		{
			// Progress divided by target, clamped to 0..1: 7 of 10 fills 0.7, and 12 of 10 fills
			// 1.
			questProgressFiller.fillAmount = Mathf.Clamp01((float)currentDailyQuestData.QuestProgress / (float)currentDailyQuestData.QuestTarget);
		}
	}
}
