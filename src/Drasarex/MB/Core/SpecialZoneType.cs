/*
 * Special zone kinds. Value 5 is unassigned, so casting 5 gives no named member.
 */
namespace Drasarex.MB.Core
{
    public enum SpecialZoneType
    {
        NotDefined = 0,
        LeapZone = 1,
        MultiplierZone = 2,
        SlowDownZone = 3,
        DestructableWholeZone = 4,
        PushPlatform = 6
    }
}
