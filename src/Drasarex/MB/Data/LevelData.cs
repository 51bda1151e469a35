/*
 * Per-zone level settings that DB copies from one sheet row. As a struct, it is copied on
 * assignment, but the AvailableBonusID and ComboTime lists stay shared with the source row.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Drasarex.MB.Data
{
    /// <summary>
    /// GameData.GetLevelData returns the default value of this struct, with null lists, for zones
    /// it doesn't know.
    /// </summary>
    public struct LevelData
    {
        public int Zone;
        public Core.ZoneTypeEnum ZoneType;
        public int PlatformCount; //Сколько же всего платформ для данной зоны
        public float FallSpeedClamp;
        public float JumpSpeedClamp;
        public int MinLocksCount;
        public int InitialSpawnOffsetMultiplier;
        public int MaxLocksCount;
        public int MinRhythmPlatform;
        public int MaxRhythmPlatform;
        public int MinBonusPlatform;
        public int MaxBonusPlatform;
        public List<int> AvailableBonusID;
        public float StartPlatformSpeed_X;
        public float EndPlatformSpeed_X;
        public float StartPlatformWidth;
        public float EndPlatformWidth;
        public float MinPlatformHeight;
        public float MaxPlatformHeight;
        public float WipeTime;
        public List<float> ComboTime;
        public Color StartBackColor;
        public Color EndBackColor;
    }
}
