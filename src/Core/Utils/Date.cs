namespace Core.Utils
{
    public static class Date
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC, now.
        /// </summary>
        public static long GetEpochTimeSeconds()
        {
            return System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
