/*
 * Decides whether to show a banner from an access status name: the result is true only when the
 * bound value is a string equal to Inactive or Expired, and false for anything else, null
 * included.
 */
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Mobile.Core.Converter;
using System;

namespace Lantedor.Mobile.AccessControl.Converters
{
    public sealed class AccessStatusToBannerVisibilityConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            => value is string stringValue && (stringValue == nameof(AccessStatus.Inactive) || stringValue == nameof(AccessStatus.Expired));
    }
}
