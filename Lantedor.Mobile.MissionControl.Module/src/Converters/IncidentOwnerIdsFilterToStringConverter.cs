using System.Globalization;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// The converter used for the owner filter summary.
/// </summary>
public class IncidentOwnerIdsFilterToStringConverter : IMultiValueConverter
{
    /// <summary>
    /// The handler to call when we want to convert the values for the owner filter summary.
    /// </summary>
    /// <param name="values">Array of usable values for conversion. </br> values[0] : An enumerable array of owner ids. </br> values[1] : An enumerable collection of available owners.</param>
    /// <param name="targetType">The type of value that needs to be returned.</param>
    /// <param name="parameter">The param being passed.</param>
    /// <param name="culture">The culture needed to do the conversion.</param>
    /// <returns>The converted value from the ownerIds.</returns>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values is null || values.Count() != 2 || values[0] is null || values[1] is null)
            return ResourcesProvider.GetString("STR_ALL");

        var filteredOwners = (values[0] as ISet<Guid>)?.ToHashSet();
        var availableEntities = (values[1] as ISet<IUserEntity>)?.ToHashSet();
        // A values[1] that is not an ISet of IUserEntity gives null here, and reading Count then
        // throws.
        var availableEntitiesCount = availableEntities.Count > 0;

        if (filteredOwners is null || !filteredOwners.Any() || availableEntitiesCount == false || filteredOwners.Count == availableEntities.Count)
            return ResourcesProvider.GetString("STR_ALL");
        else if (filteredOwners.Count == 1)
        {
            var entityId = filteredOwners.First();
            // If the single owner id is not among the available entities, null is passed on to the
            // name converter.
            var availableEntity = availableEntities.FirstOrDefault(availableEntity => availableEntity.Id == entityId);
            var entityToNameConverter = new EntityToNameConverter();

            return ((IValueConverter)entityToNameConverter).Convert(availableEntity, null, null, null).ToString()!;
        }
        else
            return string.Format(ResourcesProvider.GetString("STR_X_SELECTED"), filteredOwners.Count);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        return null;
    }
}
