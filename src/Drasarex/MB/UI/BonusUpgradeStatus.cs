/*
 * The values are declared in reverse order, so Reached is 0 and the default.
 */
namespace Drasarex.MB.UI
{
    public enum BonusUpgradeStatus
    {
        Unavailable = 2,
        Available = 1,
        Reached = 0
    }
}
