/*
 * Maps a BannerSeverityType to one of four named banner styles, looked up in the application's
 * resources on every call, so those keys must exist in Application.Current.Resources. Any value
 * that is not a severity, or an enum value outside the four handled, gets the MinimalBanner style.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Controls;
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// Class <c>BannerSeverityTypeToStyleConverter</c> convert BannerType value to a style.
    /// </summary>
    public class BannerSeverityTypeToStyleConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case BannerSeverityType severity:
                    switch (severity)
                    {
                        case BannerSeverityType.Minimal: return (Style)Application.Current.Resources["MinimalBanner"];
                        case BannerSeverityType.Info: return (Style)Application.Current.Resources["InfoBanner"];
                        case BannerSeverityType.Warning: return (Style)Application.Current.Resources["WarningBanner"];
                        case BannerSeverityType.Error: return (Style)Application.Current.Resources["ErrorBanner"];
                    }
                    // The inner switch has no default, so an unlisted severity breaks out here and
                    // takes the fallback below.
                    break;
            }

            return (Style)Application.Current.Resources["MinimalBanner"];
        }
    }
}
