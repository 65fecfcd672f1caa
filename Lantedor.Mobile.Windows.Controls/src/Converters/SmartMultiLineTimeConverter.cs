using System;
using System.Globalization;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// Returns a DateTime string (Current Date: time, Yesterday: time and Yesterday, Previous Date (Current Year): date without year and time, Previous Date (Previous Year): date and time)
    /// </summary>
    public sealed class SmartMultiLineTimeConverter : IValueConverter
    {
        private readonly ITimeFormatService _timeFormatService;
        private readonly string _unknownText = ResourcesProvider.GetString("STR_UNKNOWN");
        private readonly string _yesterdayText = ResourcesProvider.GetString("STR_YESTERDAY");
        public SmartMultiLineTimeConverter()
        {
            // The service is resolved once at construction and used without a null check in
            // Convert.
            this._timeFormatService = this.GetService<ITimeFormatService>();
        }

        /// <summary>
        /// Converts a date and time to its display string.
        /// </summary>
        /// <param name="value">Data value produced by the binding source.</param>
        /// <param name="targetType">The <see cref="T:System.Type" /> of value to convert <paramref name="value" /> into.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The converted data.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return _unknownText;
            }

            var time = (DateTime) value;

            if (time == DateTime.MinValue || time == DateTime.MaxValue)
            {
                return _unknownText;
            }

            // Local time is always applied here, with no option to keep UTC.
            time = time.ToLocalTime();

            // Today shows the time only, yesterday adds the "yesterday" word, this year omits the
            // year, and older dates show the full date.
            if (time.Date == DateTime.Today)
                return _timeFormatService.ToTimeString(time, true);

            bool isYesterday = DateTime.Today - time.Date == TimeSpan.FromDays(1);
            if (isYesterday)
                return _timeFormatService.ToTimeString(time, true) + " " + _yesterdayText;

            // The year check compares with the current local year, so dates from last December
            // show the year after New Year.
            if (time.Date.Year == DateTime.Now.Year)
                return _timeFormatService.ToDateTimeString(time, true, false, true);

            return _timeFormatService.ToDateTimeString(time, true, true, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
