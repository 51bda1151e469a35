namespace Drasarex.MB.Data
{
    /// <summary>
    /// Boss tuning values, read from the first row of the boss sheet; the timings are in seconds.
    /// </summary>
    public struct BossData
    {
        public int BossHP;  //Количество хитов для победы
        public int BossDamage;  //кол во разрушаемых платформ
        public float BombExplodeTime;  //seconds until a bomb explodes
        public float BossChargeTime;  //seconds the charge lasts
        public float BossDelayTime;  //seconds of delay before the charge
        public int BossPlatformWidth;
        public int BombSpawnFrequency;
    }
}
