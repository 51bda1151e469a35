/*
 * Ways an item can be taken, numbered explicitly from 0 to 3.
 */
namespace Drasarex.MB.Core
{
    public enum TakenType
    {
        Purchasable = 0,
        DailyBonus = 1,
        DailyQuest = 2,
        Achievement = 3
    }
}
