using Drasarex.MB.Core;
using Google2u;
using UnityEngine;

namespace Drasarex.MB.Data
{
	/// <summary>
	/// Keyed by Type, which is cast from BonusID, so the two always match.
	/// </summary>
	public struct BonusData
	{
		public SpecialZoneType Type;
		public int BonusID;
		public string Description;
        public string BonusName;
        public bool IsUpgradable;
        public int BonusValue;
        public float BonusTime;
        public int UpgradePrice;
        public Color StartBackColor;
        public Color EndBackColor;
	}
}
