using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    /// <summary>
    /// A converter that changes the image to a predefined resource depending on list view mode
    /// </summary>
    public sealed class IsListModeImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Converts state to an image name.
        /// </summary>
        /// <param name="value">Data value produced by the binding source.</param>
        /// <param name="targetType">The <see cref="T:System.Type" /> of value to convert <paramref name="value" /> into.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The converted data.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value counts as false. True means list mode is on, so the button offers the
            // thumbnail view; false shows the list image. A non-bool value throws on the cast.
            return ImageSource.FromFile((bool) (value ?? false) ? "thumbnails.png" : "list.png");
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
