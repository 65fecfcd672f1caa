using Lantedor.Mobile.AccessControl.Data;

namespace Lantedor.Mobile.AccessControl.Services;

internal static class Extensions
{
    /// <summary>
    /// Items of <paramref name="incoming"/> missing from <paramref name="existing"/> (Added) and
    /// items of <paramref name="existing"/> missing from <paramref name="incoming"/> (Removed),
    /// matched with <paramref name="comparer"/>.
    /// </summary>
    public static (IReadOnlyList<T> Added, IReadOnlyList<T> Removed) CompareWith<T>(
        this ISet<T> existing, ISet<T> incoming, IEqualityComparer<T> comparer)
    {
        return (incoming.Where(item => !existing.Contains(item, comparer)).ToList(),
                existing.Where(item => !incoming.Contains(item, comparer)).ToList());
    }

    /// <summary>
    /// Only the direction is returned; first-name and last-name variants map to the same string, so
    /// the sort field has to be carried separately.
    /// </summary>
    public static string ToSortingOption(this CardholderSortingOptions cardholderSortingOptions)
    {
        return cardholderSortingOptions switch
        {
            CardholderSortingOptions.FirstNameAscending => "Ascending",
            CardholderSortingOptions.FirstNameDescending => "Descending",
            CardholderSortingOptions.LastNameAscending => "Ascending",
            CardholderSortingOptions.LastNameDescending => "Descending",
            _ => throw new ArgumentOutOfRangeException(nameof(cardholderSortingOptions), cardholderSortingOptions, null)
        };
    }
}
