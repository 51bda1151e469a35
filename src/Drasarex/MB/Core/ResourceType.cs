namespace Drasarex.MB.Core
{
    /// <summary>
    /// different game resource types
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// Values start at zero in declaration order; Crystal is the default.
        /// </summary>
        Crystal,
        Rhythm,
        Heart
    }
}
