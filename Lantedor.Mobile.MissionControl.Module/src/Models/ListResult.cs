/*
 * Wraps a list of results with an optional total count. The one-argument constructor takes
 * results.Count as the total, so a list of 3 gives TotalResultsCount 3; results must not be null
 * there.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Models
{    public class ListResult<T>
    {
        public int? TotalResultsCount { get; set; }
        public IList<T> Results { get; }

        [JsonConstructor]
        public ListResult(int? totalResultCount, IList<T> results)
        {
            TotalResultsCount = totalResultCount;
            Results = results;
        }

        public ListResult(IList<T> results) : this(results.Count, results)  { }
    }
}
