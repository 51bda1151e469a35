namespace Drasarex.MB.Core
{
    /// <summary>
    /// перечисляемая для текста, рассказывающего игроку о его управлении
    /// </summary>
    public enum HintTextEnum
    {
        /// <summary>
        /// TapToStart is 0 and the default value.
        /// </summary>
        TapToStart,
        Tap,
        LongTap
    }
}
