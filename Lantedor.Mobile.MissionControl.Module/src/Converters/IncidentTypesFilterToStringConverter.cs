using System.Globalization;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Resources;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// The converter used for the type filter summary.
/// </summary>
public class IncidentTypesFilterToStringConverter : IMultiValueConverter
{
    /// <summary>
    /// The handler to call when we want to convert the values for the incidents type filter summary.
    /// </summary>
    /// <param name="values">Array of usable values for conversion. </br> values[0] : an enumerable collection of incident types. </br>values[1] : The number of possible incident types</param>
    /// <param name="targetType">The type of value that needs to be returned.</param>
    /// <param name="parameter">The param being passed.</param>
    /// <param name="culture">The culture needed to do the conversion.</param>
    /// <returns>The converted value from the types.</returns>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values is null || values.Count() != 2 || values[0] is null || values[1] is null)
            return ResourcesProvider.GetString("STR_ALL");

        // Names are deduplicated, so types sharing a name count once against the total of possible
        // types.
        var typeNames = (values[0] as ISet<IncidentType>)?.Select(type => type.Name).ToHashSet();      
        // values[1] must be the set of possible types; anything else counts as zero, which always
        // shows all.
        var nbPossibleIncidentTypes = values[1] as ISet<IncidentType>;

        return FilterStringBuilder.GetFilterString(typeNames, nbPossibleIncidentTypes?.Count ?? 0);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        return null;
    }
}
