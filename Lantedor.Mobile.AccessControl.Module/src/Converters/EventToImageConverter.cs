/*
 * Returns an image only for an LPR read event that carries a context thumbnail. The base64
 * thumbnail is decoded into bytes and turned into an image source. Any other value, null, or a
 * missing thumbnail gives null.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Converters;


using System;
using System.Globalization;

namespace Lantedor.Mobile.AccessControl.Converters;

using Sdk = Lantedor.Sdk.Rest.Client.Client.Event;

/// <summary>
///     Converts an event to its thumbnail image.
/// </summary>
public sealed class EventToImageConverter : OneWayValueConverter
{
    /// <inheritdoc />
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var eventBaseItem = value as Sdk.EventBase;

        if (eventBaseItem is Sdk.LprReadEvent lprReadEvent)
        {
            // Text that is not valid base64 makes Convert.FromBase64String throw a
            // FormatException.
            return lprReadEvent.ContextThumbnailImage is { } thumbnail ? System.Convert.FromBase64String(thumbnail).ToImageSource() : null;
        }

        return null;
    }
}
