using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// Display the User part of the bookmark message.
    /// </summary>
    public sealed class BookmarkMessageToUserConverter : IValueConverter
    {
        /// <summary>
        /// Extracts the user part of a bookmark message.
        /// </summary>
        /// <param name="value">Data value produced by the binding source.</param>
        /// <param name="targetType">The <see cref="T:System.Type" /> of value to convert <paramref name="value" /> into.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The converted data.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bookmark messages are expected as "user: details"; this returns the text before the
            // first colon.
            if (value == null)
                return null;

            string fullMessage = value.ToString();

            if (fullMessage == null)
                return null;

            int pos = fullMessage.IndexOf(':');
            // A leading colon (position 0) or no colon means there is no user part, so null is
            // returned instead of an empty name.
            if (pos > 0)
            {
                // Only the first colon splits the message, so colons inside the details stay in
                // the details part.
                return fullMessage.Substring(0, pos).Trim();
            }

            return null;
        }

        /// <summary>
        /// Converts back - not implemented.
        /// </summary>
        /// <param name="value">Data value produced by the binding target.</param>
        /// <param name="targetType">The <see cref="T:System.Type" /> to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The converted data.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
