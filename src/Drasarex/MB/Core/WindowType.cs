/*
 * Window kinds with implicit values 0 to 9, where Initial is the default.
 */
namespace Drasarex.MB.Core
{
    public enum WindowType
    {
        Initial,
        ChangeSkin,
        Shop,
        Settings,
        Background,
        HighScore,
        Achievements,
        BonusUpgrade,
        Daily,
        Pause
    }
}
