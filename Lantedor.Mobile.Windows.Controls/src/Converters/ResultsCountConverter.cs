/*
 * Builds the result-count caption for a search page, either from a count alone or from a count
 * plus a limit-reached flag. Both paths share the private Convert(int) for the wording, and the
 * suffix and no-results texts are looked up once when the converter is created.
 */
using System;
using System.Globalization;
using Lantedor.Resources;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// Converter for <see href="EntitySearchPage"></see>
    /// </summary>
    public sealed class ResultsCountConverter : IValueConverter, IMultiValueConverter
    {
        /// <summary>
        /// Separate singular and plural suffixes let the count pick its wording, for example "1"
        /// with the singular suffix and "5" with the plural one.
        /// </summary>
        private readonly string _suffixResultText = ResourcesProvider.GetString("STR_SUFFIX_RESULT");
        private readonly string _suffixResultsText = ResourcesProvider.GetString("STR_SUFFIX_RESULTS");
        private readonly string _noResultsText = ResourcesProvider.GetString("STR_NORESULTS");

        /// <summary>
        /// Method used to convert value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-int value, null included, shows only the plural suffix with no number.
            return value is not int count
                ? _suffixResultsText
                : Convert(count);
        }

        /// <summary>
        /// Method used to convert value.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string result;
            // The multi-binding must give the int count first and, optionally, the limit flag
            // second. Any other shape gives an empty string.
            if (values is {Length: 2} && values[0] is int val)
            {
                // A true limit flag overrides the actual count.
                if (values[1] is bool isLimitReached && isLimitReached)
                {
                    // Whatever the count, the caption reads "100+" followed by the plural suffix.
                    result = $"{100}+ {_suffixResultsText}";
                }
                else
                {
                    result = Convert(val);
                }
            }
            else
            {
                // An empty caption here differs from the single-value path, which falls back to
                // the suffix text.
                result = string.Empty;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Method used to convert back value.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Zero and negative counts show the no-results text. For example, 0 gives that text, 1
        /// gives "1" with the singular suffix, and 7 gives "7" with the plural suffix.
        /// </summary>
        private string Convert(int count)
        {
            return count > 0
                ? $"{count} {(count == 1 ? _suffixResultText : _suffixResultsText)}"
                : _noResultsText;
        }
    }
}
