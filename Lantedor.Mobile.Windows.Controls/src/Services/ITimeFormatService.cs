using System;
using System.Globalization;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    /// <summary>
    /// Formats dates and times for display.
    /// </summary>
    public interface ITimeFormatService
    {
        /// <summary>
        /// Converts a DateTime object to a string with the format "YYYY-MM-DD HH:mm:ss:fff"
        /// </summary>
        /// <param name="dateTime">The DateTime to convert</param>
        /// <param name="convertToLocal">A flag specifying whether the time should be converted to local time</param>
        /// <param name="showYear">A flag specifying whether the year should be included</param>
        /// <param name="isMonthTextual">A flag specifying if the month should be textual.</param>
        /// <param name="showSeconds">A flag specifying if seconds should be included in the output</param>
        /// <param name="showMilliseconds">A flag specifying if milliseconds should be included in the output</param>
        /// <param name="culture">The culture to use for the formatting</param>        
        /// <returns>The formatted date and time string</returns>
        string ToDateTimeString(DateTime? dateTime, bool convertToLocal = true, bool showYear = false, bool isMonthTextual = false, bool showSeconds = false, bool showMilliseconds = false, CultureInfo culture = null);

        /// <summary>
        /// Converts a DateTime object to a string with the format "YYYY-MM-DD"
        /// </summary>
        /// <param name="dateTime">The DateTime to convert</param>
        /// <param name="convertToLocal">A flag specifying whether the time should be converted to local time</param>        
        /// <param name="showYear">A flag specifying whether the year should be included</param>
        /// <param name="isMonthTextual">A flag specifying if the month should be textual.</param>        
        /// <param name="culture">The culture to use for the formatting</param>        
        /// <returns>The formatted date only string</returns>
        string ToDateString(DateTime? dateTime, bool convertToLocal = true, bool showYear = false, bool isMonthTextual = false, CultureInfo culture = null);

        /// <summary>
        /// Converts a DateTime object to a string with the format "HH:mm:ss:fff"
        /// </summary>
        /// <param name="dateTime">The DateTime to convert</param>
        /// <param name="convertToLocal">A flag specifying whether the time should be converted to local time</param>
        /// <param name="showSeconds">A flag specifying if seconds should be included in the output</param>
        /// <param name="showMilliseconds">A flag specifying if milliseconds should be included in the output</param>
        /// <param name="culture">The culture to use for the formatting</param>        
        /// <returns>The formatted time only string</returns>
        string ToSmartDateTimeString(DateTime? dateTime, bool convertToLocal = true, bool showSeconds = false, bool showMilliseconds = false, CultureInfo culture = null);

        /// <summary>
        /// Converts a DateTime object to a string with the current time format ("h:mm:ss:fff tt").
        /// </summary>
        /// <param name="dateTime">The DateTime to convert</param>
        /// <param name="convertToLocal">A flag specifying whether the time should be converted to local time</param>
        /// <param name="showSeconds">A flag specifying if seconds should be included in the output</param>
        /// <param name="showMilliseconds">A flag specifying if milliseconds should be included in the output</param>
        /// <param name="culture">The culture to use for the formatting</param>
        /// <returns>The formatted time string</returns>
        string ToTimeString(DateTime? dateTime, bool convertToLocal = true, bool showSeconds = false, bool showMilliseconds = false, CultureInfo culture = null);

        /// <summary>
        /// Relative wording such as elapsed time from now, with no local conversion option.
        /// </summary>
        string ToRelativeTimeString(DateTime? dateTime);

        /// <summary>
        /// Formats the time elapsed since the given value; convertToLocal defaults to true,
        /// matching the other formatters.
        /// </summary>
        string ToSinceString(DateTime? dateTime, bool convertToLocal = true);

        /// <summary>
        /// Returns the device time-format pattern, matching what INativeTimeFormatService reports
        /// as 12-hour or 24-hour.
        /// </summary>
        string GetNativeTimeFormat();
    }
}
