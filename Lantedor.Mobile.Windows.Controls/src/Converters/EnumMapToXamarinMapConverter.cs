using System;
using System.Globalization;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.Windows.Controls.Converters;

/// <summary>
/// Convert from an <see cref="MapType"/> to an Xamarin maps <see cref="Microsoft.Maui.Maps.MapType"/>
/// </summary>
internal sealed class EnumMapToXamarinMapConverter : OneWayValueConverter
{
    /// <summary>
    /// Converts the map type from <see cref="MapType"/> to Xamarin <see cref="Microsoft.Maui.Maps.MapType"/>
    /// </summary>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Only a boxed MapType equal to Satellite selects satellite view. Null, other values, and
        // other types all fall to Street.
        switch (value)
        {
            case MapType mapType when mapType == MapType.Satellite:
                return Microsoft.Maui.Maps.MapType.Satellite;
            // Street is the fallback for every unmatched input, so this converter never returns
            // null.
            default:
                return Microsoft.Maui.Maps.MapType.Street;
        }
    }
}
