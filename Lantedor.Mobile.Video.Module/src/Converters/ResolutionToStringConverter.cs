/*
 * Turns a Resolution into its ToString text for one-way display.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Mobile.Video.Converters
{
    public sealed class ResolutionToStringConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object? value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is Resolution resolution)
            {
                return resolution.ToString();
            }

            // Any value that is not a Resolution, including null, gives null.
            return null;
        }

        /// <inheritdoc />
        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text cannot be turned back into a Resolution.
            throw new NotSupportedException();
        }
    }
}
