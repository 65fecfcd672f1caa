using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// Display the Details of the bookmark message.
    /// </summary>
    public sealed class BookmarkMessageToDetailsConverter : IValueConverter
    {
        /// <summary>
        /// Extracts the details part of a bookmark message.
        /// </summary>
        /// <param name="value">Data value produced by the binding source.</param>
        /// <param name="targetType">The <see cref="T:System.Type" /> of value to convert <paramref name="value" /> into.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The converted data.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the text after the first colon, or the whole message when there is nothing
            // to split.
            if (value == null)
                return null;

            string fullMessage = value.ToString();

            if (fullMessage == null)
            {
                return fullMessage;
            }

            int pos = fullMessage.IndexOf(':');
            // A trailing colon leaves no details, so the untrimmed full message is returned
            // instead of an empty string. For example "bob:" returns "bob:", while "bob: door"
            // returns "door".
            if (pos > -1 && pos < fullMessage.Length - 1)
            {
                return fullMessage.Substring(pos + 1).Trim();
            }

            return fullMessage;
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
