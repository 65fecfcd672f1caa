/*
 * Builds the text "friendly name, then relative time" for an SDK event; the friendly name comes
 * from EventToFriendlyNameConverter.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.Windows.Controls.Services;


using System;
using System.Globalization;

namespace Lantedor.Mobile.AccessControl.Converters;

using Sdk = Lantedor.Sdk.Rest.Client.Client.Event;

/// <summary>
///     Converts an event into an user friendly short description.
/// </summary>
public sealed class EventToShortDescriptionConverter : OneWayValueConverter
{
    private readonly ITimeFormatService _timeFormatService;

    /// <summary>
    ///     Constructor.
    /// </summary>
    public EventToShortDescriptionConverter()
    {
        // The time format service is resolved once, at construction, and reused for every
        // conversion.
        _timeFormatService = this.GetService<ITimeFormatService>();
    }

    /// <inheritdoc />
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var eventBaseItem = value as Sdk.EventBase;
        if (eventBaseItem == null)
        {
            // Null or non-event values give an empty string.
            return string.Empty;
        }

        // The timestamp is converted to local time before it is formatted relative to now.
        return string.Format(
            "{0} {1}",
            EventToFriendlyNameConverter.Convert(eventBaseItem),
            _timeFormatService.ToRelativeTimeString(eventBaseItem.Timestamp.ToLocalTime()));
    }
}
