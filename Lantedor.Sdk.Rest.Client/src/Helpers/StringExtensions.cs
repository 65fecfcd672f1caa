/*
 * Provides small string and sequence helpers.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public static class StringExtensions
    {
        public static string GetValueOrDefault(this string instance, string defValue)
        {
            return instance == null ? defValue : instance;
        }

        public static string TrimSerializedJObject(this string instance)
        {
            // Strips all leading and trailing double quotes, deletes the two-character sequences
            // backslash-r and backslash-n, and turns backslash-quote into a quote, so "{\"a\":1}"
            // becomes {"a":1}.
            return instance.TrimStart('"').TrimEnd('"').Replace(@"\r", "").Replace(@"\n", "").Replace("\\\"", "\"");
        }

        public static List<List<T>> Split<T>(this IEnumerable<T> instance, int groupSize)
        {
            // Consecutive items are grouped by index / groupSize, so five items with a size of 2
            // give [1,2], [3,4], [5]. A groupSize of zero throws DivideByZeroException.
            var results = instance.Select((item, index) => new { index, item })
                                    .GroupBy(x => x.index / groupSize)
                                    .Select(x => x.Select(v => v.item).ToList()).ToList();

            return results;
        }
    }
}
