/*
 * NotDefine is -1, kept apart from the real part kinds 0 and 1.
 */
namespace Drasarex.MB.Core
{
    public enum PlatformPartTypeEnum
    {
        NotDefine = -1, 
        Indestructable = 0,
        Destructable = 1
    }
}
