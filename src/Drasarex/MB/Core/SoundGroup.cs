/*
 * Sound group keys. The 28 members take implicit values 0 to 27 in declaration order, so inserting
 * a member changes the value of every member after it.
 */
namespace Drasarex.MB.Core
{
    public enum SoundGroup
    {
        Break,
        CritZoneHit,
        DeadZoneHit,
        Fall,
        Jump,
        PowerUp,
        Background,
        Alright,
        Good,
        Super,
        Collect,
        Lose,
        GameOver,
        Boss_Appear,
        Boss_Shoot,
        Boss_Music,
        Boss_Idle,
        Bomb_Land,
        Boss_Hurt,
        Boss_FinishMove,
        Boss_Defeat,
        Bomb_Explode,
        Character_OnBombJump,
        Chest_Land,
        Character_PickaxeAppear,
        Character_PickaxeHit,
        Chest_Open,
        Chest_Loot
    }
}
