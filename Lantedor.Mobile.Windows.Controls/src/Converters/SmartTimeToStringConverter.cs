/*
 * Formats a timestamp through the shared time-format service. It uses either the service's "since"
 * text or its smart date-time text, depending on flags that markup can set, and treats the
 * DateTime sentinels as no time.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Services;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// Time converter.
    /// - If today, return time
    /// - Else if yesterday, return Yesterday and time
    /// - Else return date  + time
    /// </summary>
    public sealed class SmartTimeToStringConverter : OneWayValueConverter
    {
        private readonly ITimeFormatService _timeFormatService;
        /// <summary>
        /// The constructor gives the defaults: local conversion on, and seconds, milliseconds and
        /// the since format off.
        /// </summary>
        public bool ConvertToLocalTime { get; set; }
        public bool ShowSeconds { get; set; }
        public bool ShowMilliseconds { get; set; }
        public bool UseSinceFormat { get; set; }

        public SmartTimeToStringConverter()
        {
            ConvertToLocalTime = true;
            ShowSeconds = false;
            ShowMilliseconds = false;
            UseSinceFormat = false;
            _timeFormatService = this.GetService<ITimeFormatService>();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed DateTime. Null or another type makes this cast
            // throw.
            var time = (DateTime) value;
            if (time == DateTime.MinValue || time == DateTime.MaxValue)
                return string.Empty;

            // The since format takes precedence and ignores ShowSeconds, ShowMilliseconds and the
            // binding culture.
            if (UseSinceFormat)
            {
                return _timeFormatService.ToSinceString(time, ConvertToLocalTime);
            }

            // Only this path receives the seconds and milliseconds flags and the binding culture.
            return _timeFormatService.ToSmartDateTimeString(time, ConvertToLocalTime, ShowSeconds, ShowMilliseconds, culture);
        }
    }
}
