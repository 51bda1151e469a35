/*
 * Skin is 1000 and Track is 5000, so Crystal and Rhythm get 0 and 1.
 */
namespace Drasarex.MB.Core
{
    public enum RewardType
    {
        Crystal,
        Rhythm,
        Skin = 1000,
        Track = 5000
    }
}
