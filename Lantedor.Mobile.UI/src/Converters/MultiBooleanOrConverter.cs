using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class MultiBooleanOrConverter : IMultiValueConverter
    {
        public bool IsInverted { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = false;

            // Non-bool values are ignored and the loop stops at the first true. With no true among
            // the values, such as an empty array, the result is false before inversion.
            foreach (var value in values)
            {
                if (value is bool boolValue)
                {
                    if (boolValue)
                    {
                        result = true;
                        break;
                    }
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
