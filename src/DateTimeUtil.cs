using System;

public static class DateTimeUtil
{
    /// <summary>
    /// Unix time in seconds.
    /// </summary>
    public static long GetTimeStamp(DateTime time)
    {
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    /// <summary>
    /// A countdown in seconds as "HH:mm:ss", e.g. 3725 gives "01:02:05".
    /// </summary>
    public static string TranslateTimeToString(long seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
