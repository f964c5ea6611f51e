using Echo.Contracts;

namespace Echo.Utils
{
    /// <summary>
    /// Named cache lifetimes for content data.
    /// </summary>
    public static class CacheDurations
    {
        public const CacheDuration CONTENT_DATA_LIFETIME_1HOUR = CacheDuration.ONE_HOUR;
        public const CacheDuration CONTENT_DATA_LIFETIME_1MONTH = CacheDuration.ONE_MONTH;
    }
}
