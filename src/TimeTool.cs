using System;
using System.Globalization;

/// <summary>
/// Date helpers for server times: Unix seconds or milliseconds, and "yyyy-MM-dd HH:mm:ss" texts.
/// </summary>
public static class TimeTool
{
    /// <summary>
    /// Now, in Unix seconds.
    /// </summary>
    public static long UnixTimeNow()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Reads a "yyyy-MM-dd HH:mm:ss" date.
    /// </summary>
    public static DateTime ConvertToDateTime(string date)
    {
        return DateTime.ParseExact(date, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A Unix time in milliseconds, in local time, through a composite format such as
    /// "{0:dd/MM/yyyy}".
    /// </summary>
    public static string ParseDate(long timestampMs, string format)
    {
        return string.Format(format, DateTimeOffset.FromUnixTimeMilliseconds(timestampMs).LocalDateTime);
    }

    /// <summary>
    /// A Unix time in seconds as a full local date and time written for the given culture (e.g.
    /// "fr"); an unknown culture writes it the invariant way.
    /// </summary>
    public static string ParseDateLocale(long timestamp, string locale)
    {
        CultureInfo culture;
        try
        {
            culture = CultureInfo.GetCultureInfo(locale);
        }
        catch (CultureNotFoundException)
        {
            culture = CultureInfo.InvariantCulture;
        }
        return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime.ToString("f", culture);
    }
}
