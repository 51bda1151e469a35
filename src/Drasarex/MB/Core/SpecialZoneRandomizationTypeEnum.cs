/*
 * Random or Sequential ordering, with Random as the default value 0.
 */
namespace Drasarex.MB.Core
{
    public enum SpecialZoneRandomizationTypeEnum
    {
        Random,
        Sequential
    }
}
