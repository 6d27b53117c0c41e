using System;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// The screen of a banned or kicked player.
/// </summary>
public class BannedScreen : Singleton<BannedScreen>
{
    /// <summary>
    /// The date a temporary kick ends, read from the backend's message (an ISO date in it), shown in
    /// local time; a message with no date is given back as it is.
    /// </summary>
    public string GetWasTempKickedDate(string message)
    {
        Match date = Regex.Match(message ?? string.Empty, @"\d{4}-\d{2}-\d{2}(T[\d:.]+(Z|[+-]\d{2}:\d{2})?)?");
        return date.Success && DateTime.TryParse(date.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime until)
            ? $"Kicked until {until.ToLocalTime():g}"
            : message;
    }
}
