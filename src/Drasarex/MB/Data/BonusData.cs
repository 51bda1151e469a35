using System.Collections.Generic;
using Drasarex.MB.Core;
using UnityEngine;

namespace Drasarex.MB.Data
{
	/// <summary>
	/// Keyed by Type, which is cast from BonusID, so the two always match. A plain struct: copying
	/// it copies the fields, but the copies still share the same BonusTime and UpgradePrice lists.
	/// </summary>
	public struct BonusData
	{
		public SpecialZoneType Type;
		public int BonusID;
		public string Description;
        public string BonusName;
        public bool IsUpgradable;  //Апгрейдабельность бонуса
        public float BonusValue;  //Значение бонуса
        public List<int> BonusTime;  //Время, и одновременно количество ярусов бонуса
        public List<int> UpgradePrice;  //Стоимость апгрейда ярусов бонуса
        public Color StartBackColor;  //Цвета, которые принимает задний фон во время бонуса
        public Color EndBackColor;
	}
}
