/*
 * Turns an item count, read from the value's text form, into a column count of 1, 2 or 3.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.Video.Converters
{
    public class ColumnCountConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For example, 3 gives 1, 5 gives 2 and 9 gives 3.
            if (int.TryParse(value.ToString(), out int entityCount))
            {
                if (entityCount <= 3)
                {
                    return 1;
                }
                else if (entityCount <= 8)
                {
                    return 2;
                }
                else
                {
                    return 3;
                }
            }

            // Text that does not parse as an int, such as "abc", gives one column.
            return 1;
        }
    }
}
