/*
 * NotDefined is 0, so a field left at its default reads as NotDefined.
 */
namespace Drasarex.MB.Core
{
    public enum BossMechanicsEnum
    {
        NotDefined = 0,
        Charge = 1,
        BombThrow = 2
    }
}
