/*
 * Lists one BonusItem row for each upgradable bonus in the game data. Init builds the rows only
 * once, guarded by isInited, and grows the content height to fit them. Each Activate re-reads the
 * saved upgrade levels into the rows that already exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Drasarex.MB.Data;
using Drasarex.MB.Core;
using Google2u;

namespace Drasarex.MB.UI
{
	public class BonusUpgradeWindow : Window
	{
		[SerializeField]
		private GameObject bonusItemPrefab;
		[SerializeField]
		private RectTransform contentWrapper;
		[SerializeField]
		private VerticalLayoutGroup bonusListLayoutGroup;

		private Dictionary<SpecialZoneType, BonusItem> bonusItems = new Dictionary<SpecialZoneType, BonusItem>();
		private bool isInited = false;

		public override void Activate()
		{
			base.Activate();
			UpdateUI();
		}

		public override void Init()
		{
			if (!isInited)
			{
				// The height starts at zero and gains each row's height plus the layout spacing;
				// three rows of 100 with spacing 10 give 330.
				contentWrapper.sizeDelta = new Vector2(0, 0);
				foreach (SpecialZoneType key in DB.GameData.BonusData.Keys)
				{
					if (DB.GameData.BonusData[key].IsUpgradable)
					{
						GameObject currentItem = Instantiate(bonusItemPrefab, contentWrapper);
						RectTransform currentItemRT = currentItem.GetComponent<RectTransform>();
						BonusItem currentBonusItem = currentItem.GetComponent<BonusItem>();
						// A prefab instance without a BonusItem stays in the content but is
						// neither counted in the height nor registered.
						if (currentBonusItem != null)
						{
							contentWrapper.sizeDelta += new Vector2(0, currentItemRT.rect.height + bonusListLayoutGroup.spacing);
							currentBonusItem.Init(DB.GameData.BonusData[key], PlayerDataManager.Instance.GetBonusUpgradeLevel(key));
							bonusItems.Add(key, currentBonusItem);
						};
					}
				}
				isInited = true;
			}
			base.Init();
		}

		public void UpdateUI()
		{
			// Uses the same IsUpgradable filter as Init, so the keys looked up match the rows
			// built there.
			foreach (SpecialZoneType key in DB.GameData.BonusData.Keys)
			{
				if (DB.GameData.BonusData[key].IsUpgradable)
				{
					bonusItems[key].Init(DB.GameData.BonusData[key], PlayerDataManager.Instance.GetBonusUpgradeLevel(key));
				}
			}
		}
	}
}
