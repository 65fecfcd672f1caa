using Lantedor.Resources;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// A static class to help building incident filter strings.
/// </summary>
public static class FilterStringBuilder
{
    /// <summary>
    /// Custom string formatting for filters.
    /// </summary>
    /// <param name="filters">The set of filters to be processed</param>
    /// <param name="nbFilters">The number of possible filters</param>
    /// <returns>A string for the view</returns>
    public static string GetFilterString(ISet<string>? filters, int nbFilters)
    {
        // A count of zero or less means the total is unknown, so any selection is shown as all.
        bool nbFilteringEnabledFilters = nbFilters > 0;
        // Selecting every option reads the same as selecting none, since both show everything; one
        // item shows its name, more show a count.
        if (filters == null || !filters.Any() || (nbFilteringEnabledFilters == false) || filters.Count == nbFilters) //If filters are null not any or all
            return ResourcesProvider.GetString("STR_ALL");
        else if (filters.Count == 1)
            return filters.First();
        else
            return string.Format(ResourcesProvider.GetString("STR_X_SELECTED"), filters.Count);
    }
}
