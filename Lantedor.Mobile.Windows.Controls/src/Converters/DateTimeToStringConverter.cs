/*
 * Hands date formatting to an ITimeFormatService resolved once when the converter is created,
 * forwarding the culture and a fixed set of flags. The value is cast straight to DateTime, so any
 * other input throws, and a missing service yields null.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Services;
using System;
using System.Globalization;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class DateTimeToStringConverter : OneWayValueConverter
    {
        private readonly ITimeFormatService _timeFormatService;

        public DateTimeToStringConverter()
        {
            _timeFormatService = this.GetService<ITimeFormatService>();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _timeFormatService?.ToDateTimeString((DateTime)value, false, true, false, false, false, culture);
        }
    }
}
