/*
 * Special platform kinds. Locked is the only member, with value 0.
 */
namespace Drasarex.MB.Core
{
    public enum SpecialPlatformTypeEnum
    {
        Locked
    }
}
