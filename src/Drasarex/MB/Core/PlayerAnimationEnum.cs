namespace Drasarex.MB.Core
{
    /// <summary>
    /// Each value is numbered explicitly from 0 to 16 with no gaps. New entries should take the
    /// next free number so existing ones keep their values.
    /// </summary>
    public enum PlayerAnimationEnum
    {
        Death = 0, //Переход со старта на геймовер
        Hit = 1,
        DanceStart = 2,
        DanceEnd = 3,
        PowerUp = 4, //взятие бонуса
        Jump = 5, //Прыжок
        Transfer = 6, //На самом деле - ждет в воздухе (анимация parashute)
        Airborne = 7, //анимация падения в бездну
        TakeDamage = 8, //получение урона (разрушал чанк платформы вражескими блоками)
        Pick_Pick = 9, //во время проигрывания босса анимация рук с лапками (используется при смене MonoPlatform)
        Pick_Kick = 10, //во время проигрывания босса анимация рук с кувалдами (используется при смене MonoPlatform)
        PlatformHit = 11, //используется после анимации Pick_Kick если это не смена MonoPlatform
        Fail_Kick = 12, //используется вместо PlatformHit если мы при Pick_Kick ничего не разрушили
        Surprise_Fall = 13,  //удар по NormalBoss
        Double_Kick = 14,    //удар по WormBoss
        PickaxeSwing = 15,  //используется вместе с Pick_Kick во время боя с боссом если разрушаем кувалдами
        PlatformFall = 16   //используется вместо PlatformHit если мы разрушили платформу как нужно 
    }
}
