/*
 * Combo ranks rise in value from Normal 0 to Ultra 5, with -1 as the unset rank.
 */
namespace Drasarex.MB.Core
{
    public enum ComboTypeEnum
    {
        NotDefine = -1,
        Normal = 0,
        Good = 1,
        AlRight = 2,
        Super = 3,
        Mega = 4,
        Ultra = 5
    }
}
