/*
 * Extracts the tapped item from ItemTappedEventArgs.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class ItemTappedEventArgsConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var itemTappedEventArgs = value as ItemTappedEventArgs;

            // Any other input, including null, throws ArgumentException instead of returning a
            // default.
            if (itemTappedEventArgs is null)
            {
                throw new ArgumentException("Expected value to be of type ItemTappedEventArgs", nameof(value));
            }

            return itemTappedEventArgs.Item;
        }
    }
}
