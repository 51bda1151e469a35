/*
 * Zone kinds with fixed numeric values. Values 7, 10 and 11 differ: 7 and 11 are unassigned and
 * give no named member when cast, while 10 is Dodging_Push.
 */
namespace Drasarex.MB.Core
{
    public enum ZoneTypeEnum
    {                                          
        Undefined = 0,
        Normal = 1,
        Inverse = 2,
        Angle_m45 = 3,
        Angle_p45 = 4,
        Angle_m90 = 5,
        Angle_m180 = 6,
        Boss = 8,
        Bonus = 9,
        Dodging_Push = 10,
        StartZone = 12
    }
}
