/*
 * Shows one upgradable bonus row: its localized name, icon and description, the price of the next
 * level or a max-level label, and a strip of per-level markers. Init stores the data and level and
 * redraws. UpgradeBonus spends Rhythm, saves the new level through PlayerDataManager and redraws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Data;
using Google2u;
using Drasarex.MB.Core;
using System.Collections.Generic;

namespace Drasarex.MB.UI
{
	public class BonusItem : MonoBehaviour
	{
		public BonusData BonusData { get; private set; }
		public int CurrentBonusLevel { get; private set; }

		[SerializeField]
		private TextMeshProUGUI bonusName;
		[SerializeField]
		private TextMeshProUGUI bonusUpgradePriceText;
		[SerializeField]
		private Button bonusUpgradeBtn;
		[SerializeField]
		private Image bonusIcon;
		[SerializeField]
		private Image resourceIcon;
		[SerializeField]
		private TextMeshProUGUI bonusDescription;
		[SerializeField]
		private List<BonusLevelItem> bonusLevelItems = new List<BonusLevelItem>();

		public void Init(BonusData bonusData, int bonusLevel)
		{
			BonusData = bonusData;
			CurrentBonusLevel = bonusLevel;
			UpdateUI();
		}

		public void UpdateUI()
		{
			bonusName.text = DB.Localize(GetLocalizationID(BonusData.BonusName));
			bonusIcon.sprite = UIManager.Instance.GetBonusItemSprite(BonusData.Type);
			bonusDescription.text = DB.Localize(BonusData.Description);

			// UpgradePrice holds one price per level, so its last index is the top level. Example:
			// with 4 prices, levels 0 to 2 show price[level + 1], and level 3 disables the button
			// and shows the max-level text.
			if (CurrentBonusLevel < (BonusData.UpgradePrice.Count - 1))
			{
				bonusUpgradeBtn.interactable = true;
				bonusUpgradePriceText.text = TextFormater.NumberFormat(BonusData.UpgradePrice[CurrentBonusLevel + 1], 0);
			}
			else
			{
				bonusUpgradeBtn.interactable = false;
				resourceIcon.gameObject.SetActive(false);
				bonusUpgradePriceText.text = DB.Localize(LocalizationData.rowIds.ID_MAX_LEVEL);
			}

			BonusUpgradeStatus bonusUpgradeStatus = BonusUpgradeStatus.Unavailable;
			// Markers at or below the current level are Reached, the one just above is Available
			// and the rest are Unavailable. With level 1, markers 0 and 1 are Reached, marker 2 is
			// Available and marker 3 is Unavailable.
			for (int i = 0; i < bonusLevelItems.Count; i++)
			{
				if (i <= CurrentBonusLevel)
				{
					bonusUpgradeStatus = BonusUpgradeStatus.Reached;
				}
				else if (i == CurrentBonusLevel + 1)
				{
					bonusUpgradeStatus = BonusUpgradeStatus.Available;
				}
				else
				{
					bonusUpgradeStatus = BonusUpgradeStatus.Unavailable;
				}
				bonusLevelItems[i].Init(bonusUpgradeStatus, BonusData, i);
			}
		}

		private LocalizationData.rowIds GetLocalizationID(string textToLocalize)
		{
			// Only the four listed names have their own rows; any other name falls back to
			// ID_UNDEFINED.
			switch (textToLocalize)
			{
				case "Rush":
					return LocalizationData.rowIds.ID_RUSH;
				case "Multiply":
					return LocalizationData.rowIds.ID_MULTIPLY;
				case "Slowdown":
					return LocalizationData.rowIds.ID_SLOWDOWN;
				case "Destruction":
					return LocalizationData.rowIds.ID_DESTRUCTION;
				default:
					return LocalizationData.rowIds.ID_UNDEFINED;
			}
		}

		public void UpgradeBonus()
		{
			// Compares the player's Rhythm with the next level's price and does nothing when there
			// is too little. After the level is raised, UpgradePrice[CurrentBonusLevel] is that
			// same next-level price, so the amount checked is the amount deducted.
			if (PlayerDataManager.Instance.GetResourceCount(ResourceType.Rhythm) >= BonusData.UpgradePrice[CurrentBonusLevel + 1])
			{
				CurrentBonusLevel += 1;
				PlayerDataManager.Instance.SetBonusUpgradeLevel((SpecialZoneType)BonusData.BonusID, CurrentBonusLevel);
				PlayerDataManager.Instance.ReduceResource(ResourceType.Rhythm, BonusData.UpgradePrice[CurrentBonusLevel]);
				UpdateUI();
			}
		}
	}
}
