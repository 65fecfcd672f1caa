using System;
using System.Globalization;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;

namespace Lantedor.Mobile.Windows.Controls.Services;
/// <summary>
/// This class provides helper methods for different date time formats
/// </summary>
/// <example>
/// Timestamp Format: 05-28 12:21:54
/// Date Format: 05-28
/// Time Format: 12:21:54
/// </example>
/// <code>
/// timestampformat.ToDateString = formats date in  mm-dd format
/// timestampformat.ToDateTimeString = formats date and time to mm-dd hh:mm:ss
/// timestampformat.ToTimeString = formats to hh:mm:ss.
/// </code>

public class TimeFormatService : ITimeFormatService
{
    const int SecondInAMinute = 60;
    const int SecondInAnHour = SecondInAMinute * 60;
    readonly Mobile.Interfaces.Services.IWorkspaceSecurityCenterClient _scClient;
    readonly INativeTimeFormatService _nativeTimeFormatService;
    /// <summary>
    /// Trailing AM/PM markers are removed while seconds and milliseconds are added, then put back
    /// at the end.
    /// </summary>
    private readonly string[] _remove = [" AM", " PM"];
    const int SecondInADay = SecondInAnHour * 24;
    public TimeFormatService(Mobile.Interfaces.Services.IWorkspaceSecurityCenterClient client, INativeTimeFormatService nativeTimeFormatService)
    {
        _scClient = client;
        _nativeTimeFormatService = nativeTimeFormatService;
    }

    #region Interface Implementation

    /// <summary>
    /// Converts a <see cref="DateTime"/> object to a string with the format mm-dd
    /// </summary>
    /// <remarks>If <paramref name="showYear">true</paramref> the format will be yyyy-mm-dd</remarks>
    /// <param name="dateTime">Date time in utc format </param>
    /// <param name="convertToLocal">Flag to convert the parsed date time to local time</param>
    /// <param name="showYear">Flag to show the year in the returning string</param>
    /// <param name="culture">Culture for the return string format</param>
    /// <param name="isMonthTextual">Flag to show month value as a textual month name instead of the numerical value</param>
    /// <example> isMonthTextual = true; then "Dec. 25 2020" and isMonthTextual = false; then "12-25-2020"</example>
    /// <returns>A date time formated property in the string format specified in the method</returns>
    public string ToDateString(DateTime? dateTime, bool convertToLocal = true, bool showYear = false, bool isMonthTextual = false, CultureInfo culture = null)
    {
        // Initializing Strings
        string dateString = string.Empty;
        string timeFormat = string.Empty;
        string year = string.Empty;
        string monthDayFormat = string.Empty;
        // ResourcesProvider.CurrentCulture is used when no culture is given.
        culture ??= ResourcesProvider.CurrentCulture;

        // Toggle from UTC to  Local Time
        if (convertToLocal)
            dateTime = dateTime?.ToLocalTime();
        
        // Adding year Yyyy to format
        if (showYear)
        {
            year = "yyyy";
        }
        
        // creating monthDay format with Month-day or Month. day
        if (isMonthTextual)
        {
            monthDayFormat = "MMM. d";
            // With showYear the separator goes before the month, giving "yyyy-MM-dd" or "yyyy MMM.
            // d".
            if (showYear ) monthDayFormat = " " + monthDayFormat;
        }
        else
        {
            monthDayFormat = "MM-dd";
            if (showYear ) monthDayFormat = "-" + monthDayFormat;
        }
        
        // Creating time format in the order of year month day
        timeFormat = year + monthDayFormat;
        
        // Building date String per the time format
        dateString += dateTime?.ToString(timeFormat, culture) + " ";
        // The result always ends with a space so a time can be appended directly; a null date
        // gives just " ".
        return dateString;
    }
    /// <summary>
    /// Converts a <see cref="DateTime"/> object to a string with the format mm-dd hh:mm:ss
    /// </summary>
    /// <remarks>If <paramref name="showMilliseconds">true</paramref> the format will be mm-dd hh:mm:ss.fffff</remarks>
    /// <remarks>If <paramref name="showYear">true</paramref> the format will be yyyy-mm-dd hh:mm:ss</remarks>
    /// <param name="dateTime">Date time in utc format </param>
    /// <param name="showYear">Flag to show the year in the returning string</param>
    /// <param name="convertToLocal">Flag to convert the parsed date time to local time</param>
    /// <param name="showSeconds">Flag to show the seconds in the returning string</param>
    /// <param name="showMilliseconds">Flag to show the milliseconds in the returning string</param>
    /// <param name="culture">Culture for the return string format</param>
    /// <returns>A date time formated property in the string format specified in the method</returns>
    public string ToDateTimeString(DateTime? dateTime, bool convertToLocal = true, bool showYear = false, bool isMonthTextual = false, bool showSeconds = false, bool showMilliseconds = false, CultureInfo culture = null)
    {
        // Both parts convert with the same flag, so the date and time come from one local value.
        var dateString = ToDateString(dateTime, convertToLocal, showYear, isMonthTextual, culture);

        dateString += ToTimeString(dateTime, convertToLocal, showSeconds, showMilliseconds, culture);

        return dateString;
    }
    
    /// <summary>
    /// Returns a simpler version of a <see cref="DateTime"/>:
    /// * a time string (<see cref="ToTimeString"/>) if the <paramref name="dateTime"/> is on the same day as today,
    /// * a date date time string (<see cref="ToDateTimeString"/>) without year if the <paramref name="dateTime"/> is on the same year as today,
    /// * a date date time string (<see cref="ToDateTimeString"/>) with year if the <paramref name="dateTime"/> is on any other year.
    /// </summary>
    /// <param name="dateTime">Date time in utc format </param>
    /// <param name="convertToLocal">Flag to convert the parsed date time to local time</param>
    /// <param name="showSeconds">Flag to show the seconds in the returning string</param>
    /// <param name="showMilliseconds">Flag to show the milliseconds in the returning string</param>
    /// <param name="culture">Culture for the return string format</param>
    /// <returns></returns>
    public string ToSmartDateTimeString(DateTime? dateTime, bool convertToLocal = true, bool showSeconds = false, bool showMilliseconds = false, CultureInfo? culture = null)
    {
        if (!dateTime.HasValue) 
            return string.Empty;
        
        var localTime = dateTime.Value;
        culture ??= ResourcesProvider.CurrentCulture;
        
        if (convertToLocal) 
            localTime = localTime.ToLocalTime();

        // Today shows only the time, this year adds month and day, other years add the year too;
        // conversion is done here, so the helpers get false to avoid converting twice.
        if (localTime.Date.Year == DateTime.Now.Year && localTime.Date.Month == DateTime.Now.Month && localTime.Date.Day == DateTime.Now.Day)
        {
            return ToTimeString(localTime, false, showSeconds, showMilliseconds, culture);
        }
        else if (localTime.Date.Year == DateTime.Now.Year)
        {
            return ToDateTimeString(localTime, false, false, false, showSeconds, showMilliseconds, culture);
        }
        else
            return ToDateTimeString(localTime, false, true, false, showSeconds, showMilliseconds, culture);
    }

    /// <summary>
    /// Converts a <see cref="DateTime"/> object to a string with the format hh:mm:ss
    /// </summary>
    /// <remarks>If <paramref name="showMilliseconds">true</paramref> the format will be mm:ss.fffff</remarks>
    /// <param name="dateTime">Date time in utc format </param>
    /// <param name="convertToLocal">Flag to convert the parsed date time to local time</param>
    /// <param name="showSeconds">Flag to show the seconds in the returning string</param>
    /// <param name="showMilliseconds">Flag to show the milliseconds in the returning string</param>
    /// <param name="culture">Culture for the return string format</param>
    /// <returns>A date time formated property in the string format specified in the method</returns>
    public string ToTimeString(DateTime? dateTime, bool convertToLocal = true, bool showSeconds = false, bool showMilliseconds = false, CultureInfo culture = null)
    {
        // Initializing Strings
        string timeString = string.Empty;
        string timeFormat = string.Empty;
        string timeIndicator = string.Empty;

        culture ??= ResourcesProvider.CurrentCulture;
        
        // Toggle from UTC to  Local Time
        if (convertToLocal)
            dateTime = dateTime?.ToLocalTime();

        // SC setting to allow the mobile time format
        var isMobileVersion = _scClient.AdvancedSettings.TryGetValue("DisplayTimeFormatFromMobileOS", out bool displayTimeFormatFromMobileOS);
        
        if (isMobileVersion)
        {
            if (_nativeTimeFormatService.CheckIs24TimeFormat())
            {
                timeFormat = "HH:mm";
            }
            else
            {
                timeFormat = "hh:mm tt";
            }
        }
        else
        {
            timeFormat = "hh:mm tt";
        }
        
        // Building time string per the time format
        timeString += dateTime?.ToString(timeFormat, culture);
        
        // For example "02:05 PM" becomes "02:05", then ":07" is added and " PM" put back, giving
        // "02:05:07 PM".
        foreach (var str in _remove)
        {
            if (timeString.EndsWith(str))
            {
                timeIndicator = str;
                timeString = timeString.Remove(timeString.Length - str.Length);
                break;
            }
        }

        // Adding seconds format 
        if (showSeconds)
            timeString += ":" + dateTime?.ToString("ss", culture);
        
        // Adding milliseconds format 
        if (showMilliseconds)
            timeString += "." + dateTime?.ToString("fff", culture);
        
        if (timeIndicator != string.Empty)
            timeString += timeIndicator;
        
        return timeString;
    }

    public string GetNativeTimeFormat()
    {
        string timeFormat = string.Empty;
        if (_nativeTimeFormatService.CheckIs24TimeFormat())
        {
            timeFormat = "HH:mm";
        }
        else
        {
            timeFormat = "hh:mm tt";
        }
        return timeFormat;
    }

    public string ToRelativeTimeString(DateTime? dateTime)
    {
        // Only UTC values are converted; Local and Unspecified values are used as given.
        var utcDateTime = dateTime?.Kind == DateTimeKind.Utc ? dateTime?.ToLocalTime() : dateTime;

        DateTime now = DateTime.Now;
        TimeSpan? daysOffset = utcDateTime - now;

        // TimeSpan.Days truncates toward zero, so anything within 24 hours either way counts as
        // day 0 and shows the time.
        if (daysOffset?.Days == 0)
        {
            return $"at {utcDateTime?.ToShortTimeString()}";
        }
        else if (daysOffset?.Days > 0)
        {
            return $"in {daysOffset?.Days} days";
        }
        else if (daysOffset?.Days < 0)
        {
            return $"{Math.Abs((daysOffset?.Days) ?? 0)} days ago";
        }
        else
        {
            // Reached only when dateTime is null, which yields "at :".
            return $"at {utcDateTime?.Hour}:{utcDateTime?.Minute}";
        }
    }

    /// <summary>
    /// Returns a string representing elapsed time since a DateTime object (eg. 5 min ago, 2 hours ago, 3 days ago, etc...).
    /// Time units less than a minute are formatted as "Now"
    /// </summary>
    /// <remarks>If <paramref name="convertToLocal">true</paramref> the time will be rendered in local time</remarks>
    /// <param name="dateTime">Date time in utc format</param>
    /// <param name="convertToLocal">Flag to convert the parsed date time to local time</param>
    public string ToSinceString(DateTime? dateTime, bool convertToLocal = true)
    {
        // Null input returns an empty string.
        string sinceString = string.Empty;
        if (dateTime.HasValue)
        {
            if (convertToLocal)
                dateTime = dateTime.Value.ToLocalTime();
            
            var now = DateTime.Now;
            var timespan = now - dateTime;
            int seconds = (int)timespan.Value.TotalSeconds;
            // Future times are clamped to zero and show as "Now".
            if (seconds < 0)
            {
                seconds = 0;
            }

            if (seconds < SecondInAMinute)
            {
                sinceString = "Now";
            }
            else if (seconds >= SecondInAMinute && seconds < SecondInAnHour)
            {
                // Whole minutes, truncated: 119 seconds gives "1 min ago".
                sinceString = (seconds / SecondInAMinute).ToString() + " min ago";
            }
            else if (seconds >= SecondInAnHour && seconds < SecondInADay)
            {
                int hours = seconds / SecondInAnHour;
                if (hours > 1)
                {
                    sinceString = $"{hours} hours ago";
                }
                else
                {
                    sinceString = $"{hours} hour ago";
                }
            }
            else
            {
                // Whole days, truncated: 47 hours falls here as "1 day ago".
                int days = seconds / SecondInADay;
                if (days > 1)
                {
                    sinceString = $"{days} days ago";
                }
                else
                {
                    sinceString = $"{days} day ago";
                }
            }
        }
        return sinceString;
    }
    #endregion
}
