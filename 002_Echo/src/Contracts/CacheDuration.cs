/*
 * Cache lifetimes, each value a count of seconds.
 */
namespace Echo.Contracts
{
    /// <summary>
    /// Cache durations in seconds.
    /// </summary>
    public enum CacheDuration
    {
        NO_CACHE     = 0,
        ONE_MINUTE   = 60,
        QUARTER_HOUR = 900,
        ONE_HOUR     = 3600,
        ONE_DAY      = 86400,
        ONE_WEEK     = 604800,
        /// <summary>
        /// About 30.44 days; THREE_MONTH is exactly three times this value.
        /// </summary>
        ONE_MONTH    = 2629743,
        THREE_MONTH  = 7889229
    }
}
