using System.Collections.Specialized;

namespace Lantedor.Mobile.Core.Extensions
{
    /// <summary>
    /// Turns parameter lists into URL query strings.
    /// </summary>
    public static class NameValueCollectionExtensions
    {
        /// <summary>
        /// "?name=value&amp;..." with names and values URL-encoded; parameters without a value are
        /// left out, and an empty string is returned when none is left.
        /// </summary>
        public static string ToQueryString(this NameValueCollection parameters)
        {
            var pairs = parameters.AllKeys
                .Where(key => key != null && !string.IsNullOrEmpty(parameters[key]))
                .Select(key => $"{Uri.EscapeDataString(key)}={Uri.EscapeDataString(parameters[key])}")
                .ToList();

            return pairs.Count == 0 ? string.Empty : "?" + string.Join("&", pairs);
        }
    }
}
