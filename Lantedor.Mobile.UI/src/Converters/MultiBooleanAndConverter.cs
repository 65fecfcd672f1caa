/*
 * Combines several bound values with a logical AND, optionally inverting the result.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class MultiBooleanAndConverter : IMultiValueConverter
    {
        public bool IsInverted { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = false;

            // Non-bool values are skipped, and the result is true only if at least one bool was
            // seen and none was false. An empty array gives false, and {true, null} gives true.
            foreach (var value in values)
            {
                if (value is bool boolValue)
                {
                    if (!boolValue)
                    {
                        result = false;
                        break;
                    }

                    result = true;
                }
            }

            return IsInverted ? !result : result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
