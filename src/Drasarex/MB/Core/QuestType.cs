/*
 * Quest kinds numbered 0 to 7, where NotDefined is 0 and so is the default of an unset field.
 */
namespace Drasarex.MB.Core
{
    public enum QuestType
    {
        NotDefined = 0,
        DestroyPlatform = 1,
        PickUpLeap = 2,
        PickUpMultiply = 3,
        PickUpSlowDown = 4,
        PickUpWholeDestruction = 5,
        CollectRhythm = 6,
        LockedPlatform = 7
    }
}
