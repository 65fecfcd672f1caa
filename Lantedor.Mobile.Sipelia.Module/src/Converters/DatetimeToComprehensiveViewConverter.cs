/*
 * Formats a date for a list: a date on today's UTC date shows its short time, one within the
 * previous six days its DayOfWeek value, older ones the short date; non-DateTime input gives null.
 */
using Lantedor.Mobile.Core.Converter;
using System;
using System.Globalization;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public class DatetimeToComprehensiveViewConverter : OneWayValueConverter
    {
        public override object? Convert(object? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not DateTime date)
            {
                return null;
            }

            if (date.Date == DateTime.UtcNow.Date)
            {
                return date.ToShortTimeString();
            }

            if (date.Date >= DateTime.UtcNow.Date.AddDays(-6))
            {
                return date.DayOfWeek;
            }

            return date.ToShortDateString();
        }
    }
}
