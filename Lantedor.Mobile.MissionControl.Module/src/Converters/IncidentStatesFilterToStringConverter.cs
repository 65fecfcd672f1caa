using System.Globalization;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Resources;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// The converter used for the state filter summary.
/// </summary>
public class IncidentStatesFilterToStringConverter : IMultiValueConverter
{
    /// <summary>
    /// The handler to call when we want to convert the values for the state filter summary.
    /// </summary>
    /// <param name="values">Array of usable values for conversion. </br> values[0] : An enumerable array of incident states. </br> values[1] : The number of possible incident states</param>
    /// <param name="targetType">The type of value that needs to be returned.</param>
    /// <param name="parameter">The param being passed.</param>
    /// <param name="culture">The culture needed to do the conversion.</param>
    /// <returns>The converted value from the incident states.</returns>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values is null || values.Count() != 2 || values[0] is null || values[1] is null)
            return ResourcesProvider.GetString("STR_ALL");

        // Names are deduplicated, so states sharing a name count once against the total of
        // possible states.
        var stateNames = (values[0] as ISet<State>)?.Select(type => type.Name).ToHashSet();       
        // values[1] must be the set of possible states; anything else counts as zero, which always
        // shows all.
        var nbPossibleStateNames = values[1] as ISet<State>;

        return FilterStringBuilder.GetFilterString(stateNames, nbPossibleStateNames?.Count ?? 0);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        return null;
    }
}
