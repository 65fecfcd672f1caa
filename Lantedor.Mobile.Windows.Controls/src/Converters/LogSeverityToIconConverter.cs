/*
 * Picks an icon glyph string for a log entry by the text of its severity. It uses the same groups
 * as LogSeverityToColorConverter so that icon and colour stay in step.
 */
using System.Globalization;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.UI;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class LogSeverityToIconConverter : OneWayValueConverter
    {
        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be non-null. Its ToString text is compared exactly, so "error" in
            // lower case falls to the default.
            var severity = value.ToString();
            switch (severity)
            {
                case "Error":
                case "Fatal":
                    return Icons.StateError.GetIcon();
                case "Warning":
                    return Icons.StateWarning.GetIcon();
                case "Information":
                case "Debug":
                case "Performance":
                    return Icons.EventInfo.GetIcon();
                // An unrecognised severity gets the error-circle glyph, while the known error
                // levels use StateError.
                default:
                    return Icons.ErrorCircle.GetIcon();
            }
        }
    }
}
