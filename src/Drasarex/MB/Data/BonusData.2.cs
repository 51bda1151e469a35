using System.Collections.Generic;
using UnityEngine;

namespace Drasarex.MB.Data
{
    /// <summary>
    /// A plain struct: copying it copies the fields, but the copies still share the same BonusTime
    /// and UpgradePrice lists.
    /// </summary>
    public struct BonusData
    {
        /// <summary>
        /// Ties each bonus to a SpecialZoneType value.
        /// </summary>
        public Core.SpecialZoneType Type;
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
