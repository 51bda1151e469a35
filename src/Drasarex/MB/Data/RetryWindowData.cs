/*
 * Three single-row settings classes. DB fills each from the first row of its sheet, and each stays
 * null if the sheet is missing or empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Drasarex.MB.Core;

namespace Drasarex.MB.Data
{
	/// <summary>
	/// ResourceType arrives from the sheet as a number and is cast to the enum without a range
	/// check.
	/// </summary>
	public class RetryWindowData
	{
		public float CountdownTimer;
        public ResourceType ResourceType;
        public int RetryCost;
        public List<int> BuyResourceCount;
        public List<int> BuyResourcePrice;
	}

    public class PlayerInitData
    {
        public int MaxHealth;
        public int MaxHealth_Tutorial;
        public int CrystalValue;
        public int RhythmValue;
        public int DefaultSkinID;
        public int DefaultTrackID;
        public float InvulnerabilityTime;
    }

    public class LevelDifficultyData
    {
        public int ZonesInLevel;
        public int BonusLevelIndex;
        public int BossLevelIndex;
        public int BonusLevelFrequency;
        public int BossLevelFrequency;
    }

}
