using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Services;

namespace Lantedor.Mobile.IntrusionDetection.Converters;

/// <summary>
/// Converts a state of type <typeparamref name="TState"/> to the theme color its subclass names for it.
/// </summary>
public abstract class StateToColorConverter<TState> : OneWayValueConverter
    where TState : struct, Enum
{
    /// <inheritdoc/>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The state comes as the enumeration or as the name Security Center reports.
        TState? state = value switch
        {
            TState x => x,
            string x when Enum.TryParse(x, out TState parsed) => parsed,
            _ => null
        };

        return ThemeService.GetColor(GetColorName(state));
    }

    /// <summary>
    /// The theme color of the state (null when the value was none), "ForegroundColor" when it has no color of its own.
    /// </summary>
    protected abstract string GetColorName(TState? state);
}
