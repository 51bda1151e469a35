/*
 * Worm animation states with implicit values 0 to 3, Fatality first.
 */
namespace Drasarex.MB.Core
{
    public enum WormAnimationEnum
    {
        Fatality,
        FakeFatality,
        OpenMouth,
        Move
    }
}
