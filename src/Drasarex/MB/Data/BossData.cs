namespace Drasarex.MB.Data
{
    /// <summary>
    /// All values are integers; the timings here are counted in platforms, not seconds.
    /// </summary>
    public struct BossData
    {
        public int BossHP;  //Количество хитов для победы
        public int BossDamage;  //кол во разрушаемых платформ
        public int BombExplodeTime;  //Сколько платформ до взрыва
        public int BossChargeTime;  //Сколько платформ до следующего рыва
        public int BossDelayTime;  //Сколько платформ до окончания задержки
        public int BossPlatformWidth;
        public int BombSpawnFrequency;
    }
}
