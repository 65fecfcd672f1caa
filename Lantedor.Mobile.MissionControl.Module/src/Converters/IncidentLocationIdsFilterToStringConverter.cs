using System.Globalization;
using Lantedor.Resources;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// The converter used for the location filter summary.
/// </summary>
public class IncidentLocationIdsFilterToStringConverter : IMultiValueConverter
{
    /// <summary>
    /// The handler to call when we want to convert the values for the locations filter summary.
    /// </summary>
    /// <param name="values">Array of usable values for conversion. </br> values[0] : An enumerable array of location ids. </br>values[1] : the name of the location selected</param>
    /// <param name="targetType">The type of value that needs to be returned.</param>
    /// <param name="parameter">The param being passed.</param>
    /// <param name="culture">The culture needed to do the conversion.</param>
    /// <returns>The converted value from the locationIds.</returns>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values is null || values.Count() != 2 || values[0] is null || values[1] is null)
            return ResourcesProvider.GetString("STR_ALL");

        // A values[0] that is not an ISet of Guid becomes null and falls back to all, unless a
        // location name is set.
        var availableLocations = (values[0] as ISet<Guid>)?.ToHashSet();
        var currentLocation = values[1].ToString();

        // A non-empty selected location name always wins over the count of ids.
        if(!string.IsNullOrEmpty(currentLocation))
            return currentLocation;
        else if (availableLocations is null || !availableLocations.Any())
            return ResourcesProvider.GetString("STR_ALL");
        else      
            return string.Format(ResourcesProvider.GetString("STR_X_SELECTED"), availableLocations.Count);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        return null;
    }
}
