/*
 * Shows a date as the localised "today" or "yesterday" label when it falls on one of those
 * calendar days, and otherwise as a formatted date. It optionally shifts the value to local time
 * first.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class RelativeDateToStringConverter : OneWayValueConverter
    {
        /// <summary>
        /// Both labels are looked up once, when the converter is created, not on each conversion.
        /// </summary>
        private readonly string _todayText = ResourcesProvider.GetString("STR_TODAY");
        private readonly string _yesterdayText = ResourcesProvider.GetString("STR_YESTERDAY");
        public bool ConvertToLocal { get; set; } = true;
        public string DateFormat { get; set; } = "D";

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;
            // A non-null value must be a DateTime, or the unboxing cast throws. MinValue and
            // MaxValue count as "no date" and give an empty string.
            var time = (DateTime) value;
            if (time == DateTime.MinValue || time == DateTime.MaxValue)
                return string.Empty;
            // On by default. Turn it off when the bound values are already local, or ToLocalTime
            // shifts a Local-kind value again.
            if (ConvertToLocal)
                time = time.ToLocalTime();
            // Only calendar dates are compared. A time of 00:01 today and one of 23:59 today both
            // give the "today" label.
            var isToday = DateTime.Today == time.Date;
            if (isToday)
                return _todayText;
            // A time one minute before midnight yesterday counts as yesterday even though it is
            // only minutes old. A time two calendar days back falls through to the formatted date.
            var isYesterday = DateTime.Today - time.Date == TimeSpan.FromDays(1);
            if (isYesterday)
                return _yesterdayText;
            // The default "D" pattern gives a long date. It uses ResourcesProvider.CurrentCulture,
            // not the binding's culture argument.
            return time.ToString(DateFormat, ResourcesProvider.CurrentCulture);
        }
    }
}
