using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;

namespace Lantedor.Mobile.Video.Converters;

/// <summary>
/// Converts a live date to a localized time text, or to the "now" text when the date is ahead of the current time.
/// </summary>
public sealed class LiveDateToNativeConverter : OneWayValueConverter
{
    /// <summary>
    /// Resolved once in the constructor, so every conversion uses the same formatter.
    /// </summary>
    private readonly ITimeFormatService _timeFormatService;

    public LiveDateToNativeConverter()
    {
        _timeFormatService = this.GetService<ITimeFormatService>();
    }

    /// <inheritdoc />
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A date more than 100 ms ahead of the local clock shows the "now" text, which absorbs
        // small clock skew; the value must be a DateTime or the cast throws.
        string timeText = (DateTime)value - DateTime.Now > TimeSpan.FromMilliseconds(100)
            ? ResourcesProvider.GetString("STR_NOW")
            : _timeFormatService.ToTimeString((DateTime)value, true, false, false, culture);

        return timeText;
    }
}
