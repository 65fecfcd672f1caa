/*
 * Produces the icon glyph string for an event type string. It reuses EventTypeToIconConverter's
 * static mapping and the GetIcon extension.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.UI;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class EventTypeToIconStringConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string input, null included, yields an empty glyph rather than null or the
            // alarm-sound fallback.
            if (value is not string sourceValue)
                return string.Empty;

            return EventTypeToIconConverter.Convert(sourceValue).GetIcon();
        }
    }
}
