using Lantedor.Mobile.AccessControl.Data;

namespace Lantedor.Mobile.AccessControl.Services;

internal static class Extensions
{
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
