/*
 * Formats a DateTime in local time, using the parameter as a custom format string when it is
 * non-empty and the culture's default format otherwise. DateTime.MinValue or a non-date value
 * yields the localized placeholder named by DefaultDatePlaceholderResx instead, or an empty string
 * when no resources service resolves.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Services;
using Lantedor.Resources;
using System;
using System.Globalization;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class DateTimeToLocalTimeConverter : OneWayValueConverter
    {
        public string DefaultDatePlaceholderResx { get; set; } = "STR_UNKNOWN";

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime date && date != DateTime.MinValue)
            {
                return string.IsNullOrEmpty(parameter?.ToString())
                    ? date.ToLocalTime().ToString(culture.DateTimeFormat)
                    : date.ToLocalTime().ToString(parameter.ToString());
            }

            var resourcesProviderService = Lantedor.Mobile.Core.Container.InstanceResolver.Resolve<IResourcesProviderService>();
            return resourcesProviderService?.GetString(DefaultDatePlaceholderResx) ?? string.Empty;
        }
    }
}
