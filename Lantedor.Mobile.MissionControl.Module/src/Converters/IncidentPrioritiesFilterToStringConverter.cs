using System.Globalization;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Resources;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// The converter used for the priority filter summary.
/// </summary>
public class IncidentPrioritiesFilterToStringConverter : IMultiValueConverter
{
    /// <summary>
    /// The handler to call when we want to convert the values for the priority filter summary.
    /// </summary>
    /// <param name="values">Array of usable values for conversion. </br> values[0] : an enumerable collection of incident priorities. </br>values[1] : The number of possible priorities</param>
    /// <param name="targetType">The type of value that needs to be returned.</param>
    /// <param name="parameter">The param being passed.</param>
    /// <param name="culture">The culture needed to do the conversion.</param>
    /// <returns>The converted value from the priorities.</returns>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values is null || values.Count() != 2 || values[0] is null || values[1] is null)
            return ResourcesProvider.GetString("STR_ALL");

        // Names are deduplicated, so two priorities sharing a name count once and may not reach
        // the total needed to show all.
        var priorityNames = (values[0] as ISet<Priority>)?.Select(type => type.Name).ToHashSet();
        // values[1] must be the set of possible priorities; anything else counts as zero possible,
        // which shows all.
        var nbPossiblePriorities = values[1] as ISet<Priority>;

        return FilterStringBuilder.GetFilterString(priorityNames, nbPossiblePriorities?.Count ?? 0);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        return null;
    }
}
