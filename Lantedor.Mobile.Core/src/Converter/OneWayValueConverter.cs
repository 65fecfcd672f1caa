using System.Globalization;

namespace Lantedor.Mobile.Core.Converter
{
    /// <summary>
    /// Value converter for bindings that only go from the source to the view.
    /// </summary>
    public abstract class OneWayValueConverter : IValueConverter
    {
        /// <inheritdoc />
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        /// <summary>
        /// Not supported: the converter only converts towards the view.
        /// </summary>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException($"{GetType().Name} only converts one way.");
    }
}
