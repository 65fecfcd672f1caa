/*
 * Colours a log entry by the text of its severity. Error and Fatal are red, Warning is orange,
 * Information, Debug and Performance are deep sky blue, and anything else is gray.
 */
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class LogSeverityToColorConverter : OneWayValueConverter
    {
        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be non-null, since ToString is called on it directly. Enum or string
            // values both work because only their text is compared, case-sensitively.
            var severity = value.ToString();
            switch (severity)
            {
                case "Error":
                case "Fatal":
                    return Colors.Red;
                case "Warning":
                    return Colors.Orange;
                case "Information":
                case "Debug":
                case "Performance":
                    return Colors.DeepSkyBlue;
                default:
                    return Colors.Gray;
            }
        }
    }
}
