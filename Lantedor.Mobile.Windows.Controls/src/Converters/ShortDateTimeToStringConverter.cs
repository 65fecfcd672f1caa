/*
 * Formats a DateTime as a short time string through the shared time-format service. A settable
 * flag controls whether seconds are shown.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// Returns a DateTime as a short time string.
    /// </summary>
    public sealed class ShortDateTimeToStringConverter : OneWayValueConverter
    {
        private readonly ITimeFormatService _timeFormatService;
        public bool ShowSeconds { get; set; }

        public ShortDateTimeToStringConverter()
        {
            ShowSeconds = false;
            // The service is resolved once at construction. If none is available, Convert returns
            // null through the null-conditional call.
            this._timeFormatService = this.GetService<ITimeFormatService>();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed DateTime, or the cast throws. The binding's culture is
            // passed through to the service.
            return this._timeFormatService?.ToTimeString((DateTime) value, true, ShowSeconds, false, culture);
        }
    }
}
