/*
 * Picks one of two settable icon objects from a call direction: Outgoing gets OutgoingCallIcon,
 * every other direction gets IncomingCallIcon, and either icon may be null if unset.
 */
#nullable enable
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Sipelia.Data.Domain;
using System;
using System.Globalization;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public class CallDirectionToIconConverter : OneWayValueConverter
    {
        public object? IncomingCallIcon { get; set; }
        public object? OutgoingCallIcon { get; set; }

        public override object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var direction = (CallDirection)value;
            return direction == CallDirection.Outgoing ? OutgoingCallIcon : IncomingCallIcon;
        }
    }
}
