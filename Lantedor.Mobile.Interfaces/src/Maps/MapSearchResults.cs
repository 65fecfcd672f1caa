/*
 * Carries the outcome of a map search: a success flag, an optional error message and a list of
 * results.
 */
using System.Collections.Generic;

namespace Lantedor.Mobile.Interfaces.Maps;

public class MapSearchResults
{
    /// <summary>
    /// A result list always counts as success.
    /// </summary>
    public MapSearchResults(IList<MapSearcherResult> results)
        : this(true, results)
    {
    }

    /// <summary>
    /// Leaves Results null, whether or not the search succeeded.
    /// </summary>
    public MapSearchResults(bool success, string errorMessage = null)
        : this(success, null, errorMessage)
    {
    }

    public MapSearchResults(bool success, IList<MapSearcherResult> results, string errorMessage = null)
    {
        Success = success;
        Results = results;
        ErrorMessage = errorMessage;
    }

    public bool Success { get; }

    public string ErrorMessage { get; }

    public IList<MapSearcherResult> Results { get; }

    public override string ToString()
    {
        // Prints an empty count when Results is null.
        return $"{GetType().Name} : Success={Success}, Results={Results?.Count}";
    }
}
