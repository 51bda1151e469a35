/*
 * Sub-window kinds within settings, with Initial as the default value 0.
 */
namespace Drasarex.MB.UI
{
    public enum SettingSubWindowType
    {
        Initial,
        Language,
        Question
    }
}
